/*
 * Loads an image file into a WPF ImageSource by copying its bytes into memory first, so the image
 * decodes from the MemoryStream rather than from the file. A missing path returns null.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Obrivel.FolleDashboard.Helpers
{
    public static class ImagesHelper
    {
        /// <summary>
        ///根据图片的磁盘地址获取以ImageSource的类型返回的图片作为WPF控件的src
        /// </summary>
        /// <param name="path">图片的磁盘地址</param>
        public static ImageSource GetImage(string path)
        {
            if (!File.Exists(path)) return null;

            MemoryStream stream = new MemoryStream();
            BitmapImage image = new BitmapImage();
            var buffer = File.ReadAllBytes(path);
            stream.Write(buffer, 0, buffer.Length);
            // After Write the position sits at the end of the stream, so without this rewind the
            // decoder would find no data.
            stream.Position = 0;
            image.BeginInit();
            image.StreamSource = stream;
            image.EndInit();
            return image;
        }
    }
}
