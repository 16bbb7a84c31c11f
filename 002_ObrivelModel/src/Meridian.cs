using System.Linq;

namespace Obrivel.Model
{
    public class Meridian
    {
        public string MeridianName { get; set; }

        public bool IsYinMeridian()
        {
            // "LU" and "LI" appear in these lists but never in the spec factories. A meridian in
            // neither list is neither yin nor yang.
            return new[] {"C","LU","SP","P","K","H"}.Contains(MeridianName);
        }

        public bool IsYangMeridian()
        {
            return new[] { "GB", "U", "S", "LI", "M", "T" }.Contains(MeridianName);
        }
    }
}
