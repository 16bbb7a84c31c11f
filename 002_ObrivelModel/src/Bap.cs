/*
 * Wraps a point name such as "SP1-L" and rebuilds everything else from that string on each call:
 * the side from its last character, a meridian name from the part before the hyphen, and from that
 * meridian name the front, back, top, bottom and yin or yang tests. Nothing is cached.
 */
using System.Linq;
using Obrivel.Model.Helpers;

namespace Obrivel.Model
{
    public class Bap
    {
        public string BapName { get; set; }

        public bool IsOnLeftSide()
        {
            // Only the final character counts, so "T1-L" is left; an empty name throws from Last.
            return BapName.Last() == 'L';
        }

        public bool IsOnRightSide()
        {
            return BapName.Last() == 'R';
        }

        public bool IsOnFrontSide()
        {
            var frontSide = new[] { "LIV", "K", "S", "C", "P", "T" };
            // Matching is exact and case-sensitive, and one meridian name can sit in several of
            // these lists or in none.
            return frontSide.Contains(GetMeridianName());
        }

        public bool IsOnBackSide()
        {
            var backSide = new[] { "GB", "U", "SP", "H", "M", "N" };
            return backSide.Contains(GetMeridianName());
        }

        public bool IsOnTopSide()
        {
            var topSide = new[] { "GB", "N", "M", "P", "H", "LIV" };
            return topSide.Contains(GetMeridianName());
        }

        public bool IsOnBottomSide()
        {
            var bottomSide = new[] { "U", "K", "SP", "SP", "H", "T" };
            return bottomSide.Contains(GetMeridianName());
        }

        public Bap GetBapOnOppositeSideOfBody()
        {
            // A name not ending in 'L' or 'R' makes the helper throw FormatException.
            return new Bap()
            {
                BapName = BapsHelper.GetBapNameOnOppositeSideOfBody(BapName)
            };
        }

        public string GetMeridianName()
        {
            // For "SP1-L", the split gives "SP1" and trimming digits gives "SP"; a name without a
            // hyphen is trimmed whole.
            return BapName.Split('-')[0].TrimEnd("0123456789".ToCharArray());
        }

        public Meridian GetOwnerMeridian()
        {
            return new Meridian()
            {
                MeridianName = GetMeridianName()
            };
        }

        public bool IsYinBap()
        {
            // This delegates to the owner meridian's list, so a meridian absent from it, such as
            // "N", is not yin.
            return GetOwnerMeridian().IsYinMeridian();
        }

        public bool IsYangBap()
        {
            return GetOwnerMeridian().IsYangMeridian();
        }

        public bool IsOnMeridian(string meridianName)
        {
            return GetMeridianName() == meridianName;
        }
    }
}
