using QRCoder;
using System.Drawing;

namespace DeviceDecode.Utils
{
    public static class JQQREncoder
    {
        /// <summary>
        /// 生成二维码图片 图片大小未处理
        /// </summary>
        /// <param name="msg">二维码内容</param>
        /// <param name="version">二维码大小 大小  1-40 目前软件默认使用：21</param>
        /// <param name="pixel">像素 实测48-50大小合适</param>
        /// <param name="icon_path">二维码图片</param>
        /// <param name="icon_size">图片大小 建议大小为图片大小 15/75  为二维码图片大小的 2/10 比较合适  12浅绿色、 15墨绿色</param>
        /// <param name="icon_border">图片边框 默认6</param>
        /// <param name="white_edge">二维码是否需要白色边框</param>
        /// <returns>图片</returns>
        public static Bitmap code(string msg,int version, int pixel, string icon_path,int icon_size,int icon_border,bool white_edge)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // ECC level M, with UTF-8 and its BOM forced. A fixed version fixes the symbol size,
            // and content too long for it makes QRCoder throw.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(msg, QRCodeGenerator.ECCLevel.M, true,true,QRCodeGenerator.EciMode.Utf8,version);
            QRCode qrcode = new QRCode(qrCodeData);
            // icon_path must name a readable image file. The icon is disposed once GetGraphic has
            // drawn it into the result.
            Bitmap icon = new Bitmap(icon_path);
            // Side length is modules times pixel. Version 21 has 101 modules, so with white_edge
            // adding 4 modules per side at pixel 7 the result is (101+8)*7 = 763 pixels.
            Bitmap bitmap = qrcode.GetGraphic(pixel, Color.Black, Color.White, icon, icon_size, icon_border, white_edge);
            icon.Dispose();
            qrGenerator.Dispose();
            qrcode.Dispose();
            return bitmap;
        }

        /// <summary>
        /// 生成二维码图片 图片大小未处理
        /// </summary>
        /// <param name="msg">二维码内容</param>
        /// <param name="version">二维码大小 大小  1-40 目前软件默认使用：21</param>
        /// <param name="pixel">像素 实测48-50大小合适</param>
        /// <param name="icon_size">图片大小 建议大小为图片大小 15/75  为二维码图片大小的 2/10 比较合适  12浅绿色、 15墨绿色</param>
        /// <param name="icon_border">图片边框 默认6</param>
        /// <param name="white_edge">二维码是否需要白色边框</param>
        /// <returns>图片</returns>
        public static Bitmap code(string msg, int version, int pixel, int icon_size, int icon_border, bool white_edge)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(msg, QRCodeGenerator.ECCLevel.M, true, true, QRCodeGenerator.EciMode.Utf8, version);
            QRCode qrcode = new QRCode(qrCodeData);
            // No icon is drawn, so icon_size and icon_border have no visible effect.
            Bitmap bitmap = qrcode.GetGraphic(pixel, Color.Black, Color.White, null, icon_size, icon_border, white_edge);
            qrGenerator.Dispose();
            qrcode.Dispose();
            return bitmap;
        }

        /// <summary>
        /// 生成二维码图片 图片大小未处理
        /// </summary>
        /// <param name="msg">二维码内容</param>
        /// <returns>图片</returns>
        public static Bitmap code(string msg)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            // Version -1 lets QRCoder pick the smallest version that fits the content.
            QRCodeData qrCodeData = qrGenerator.CreateQrCode(msg, QRCodeGenerator.ECCLevel.M, true, true, QRCodeGenerator.EciMode.Utf8,-1);
            QRCode qrcode = new QRCode(qrCodeData);
            // 7 pixels per module with a quiet zone. The icon is null, so 15 and 6 change nothing.
            Bitmap bitmap = qrcode.GetGraphic(7, Color.Black, Color.White,null,15,6,true);
            qrGenerator.Dispose();
            qrcode.Dispose();
            return bitmap;
        }
    }
}
