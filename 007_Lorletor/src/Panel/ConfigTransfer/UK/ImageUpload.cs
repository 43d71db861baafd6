/*
 * Turns a picture into a two-colour bitmap sized for a panel display and sends it over a serial
 * port. The base class scales the source to fit Width by Height, keeps the aspect ratio, centres
 * the image and thresholds each pixel. The result is cached until InvertImage, ClearBackground,
 * Width or Height changes. ImageUploadByteStuff waits for the display to ask for the logo and
 * answers with a header and one packet per pixel row, while ImageUploadDF6K writes the whole image
 * in one block. Both pack eight pixels per byte, with the leftmost pixel in the highest bit, and
 * set a bit for each light pixel.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Ports;

namespace Lorletor.Panel.ConfigTransfer.UK
{
    public abstract class ImageUpload
    {
        public abstract void Upload(String comport);

        /// <summary>
        /// The source is kept for rebuilding. processedImage is null whenever the image must be
        /// rebuilt.
        /// </summary>
        Bitmap sourceImage;
        Bitmap processedImage;
        private static Color BackgroundColor = Color.DarkBlue;
        private static Color ForegroundColor = Color.White;
        /// <summary>
        /// Each read calls process, which redraws only when the cache was cleared, so the repeated
        /// reads in the pixel loops reuse one bitmap.
        /// </summary>
        public Bitmap ProcessedImage
        {
            get
            {
                process();
                return processedImage;
            }
        }
        private bool invertImage;
        public bool InvertImage
        {
            get
            {
                return this.invertImage;
            }
            set
            {
                this.invertImage = value;
                // Every setter clears the cached image, so the next ProcessedImage read rebuilds
                // it with the new setting.
                this.processedImage = null;
            }
        }
        private bool clearBackground;
        public bool ClearBackground
        {
            get
            {
                return this.clearBackground;
            }
            set
            {
                this.clearBackground = value;
                this.processedImage = null;
            }
        }
        /// <summary>
        /// The default size is 160 by 80 pixels. ImageUploadByteStuff replaces it with the size the
        /// display asks for.
        /// </summary>
        private int width = 160;
        public int Width
        {
            get
            {
                return width;
            }
            set
            {
                this.width = value;
                processedImage = null ;
            }
        }
        private int height = 80 ;

        public int Height
        {
            get
            {
                return height ;
            }
            set
            {
                this.height = value ;
                processedImage = null;
            }
        }

        public ImageUpload(String  filename)
        {
            this.sourceImage = new Bitmap(filename);               
        }
        public ImageUpload(Bitmap i)
        {
            // Copies the given bitmap, so later changes to the caller's image do not affect the
            // upload.
            this.sourceImage = new Bitmap(i);
        }

        private void process()
        {
            if (processedImage == null)
            {
                // Fits the source inside the target. Example: a 320 by 100 source in 160 by 80
                // gives scale min(0.5, 0.8) = 0.5, so it is drawn 160 by 50 at y = 15.
                float scale = Math.Min((float)Width / sourceImage.Width, (float)Height / sourceImage.Height);
                this.processedImage = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                Graphics processedGraphics = Graphics.FromImage(processedImage);
                // Fills the margins the scaled source leaves uncovered. Black margins end up as
                // background pixels and white margins as foreground, unless InvertImage swaps
                // them.
                processedGraphics.FillRectangle(new SolidBrush(this.clearBackground ? Color.Black : Color.White),
                    new Rectangle(0, 0, width, height));
                processedGraphics.DrawImage(sourceImage, new RectangleF(
                    Width / 2 - sourceImage.Width * scale / 2,
                    Height / 2 - sourceImage.Height * scale / 2,
                    sourceImage.Width * scale,
                    sourceImage.Height * scale));

                for (int y = processedImage.Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < processedImage.Width; x++)
                    {
                        // Pixels below half brightness become BackgroundColor and the rest
                        // ForegroundColor, and the XOR with InvertImage flips the test. The
                        // uploaders then read DarkBlue (brightness about 0.27) as dark and White
                        // as light.
                        processedImage.SetPixel(x, y, processedImage.GetPixel(x, y).GetBrightness() < 0.5f ^ InvertImage ? BackgroundColor : ForegroundColor);
                    }
                }
                processedGraphics.Flush();
                processedGraphics.Save();
            }
        }
    }

    /* This class uploads an image to the display chassis using the byte-stuffing technique,
     * answering the display's logo request with a header packet and one packet per pixel line */
    public class ImageUploadByteStuff : ImageUpload
    {
        /// <summary>
        /// This is the serial speed handed to the daemon; callers can change it before Upload.
        /// </summary>
        public Int32 baud = 38400;
        public ImageUploadByteStuff(String filename) : base(filename) { }
        public ImageUploadByteStuff(Bitmap i) : base(i) { }
        public override void Upload(String comport)
        {
            Daemon d = new Daemon(this);
            d.Run(comport, baud);
        }
        private class Daemon : Lorletor.Utils.ByteStuffDaemon 
        {
            private const byte REQUEST_LOGO = 0x10;
            private const byte IMAGE_HEADER = 0x11;
            private const byte IMAGE_PIXEL_DATA = 0x12;
            ImageUpload image;
            public Daemon (ImageUpload iu)
            {
                image = iu;
            }

            /// <summary>
            /// Only REQUEST_LOGO packets are acted on; any other command byte is ignored.
            /// </summary>
            public override void ProcessPacket(byte[] packet)
            {
                switch (packet[0])
                {
                    case REQUEST_LOGO:
                        // The request gives the size in units of 8 pixels, so 20 and 10 mean 160
                        // by 80. Missing bytes keep the current size, and setting either value
                        // clears the cached image.
                        if (packet.Length > 1) { image.Width = packet[1] * 8; }
                        if (packet.Length > 2) { image.Height = packet[2] * 8; }
                        SendImage();
                        break;
                }
            }

            public override bool QueueEmptyShallIExit()
            {
                return true;
            }

            private void SendImage()
            {
                // The header repeats the size in 8-pixel units, matching what the display asked
                // for.
                base.SendPacket(new byte[] { IMAGE_HEADER, Convert.ToByte(image.Width / 8), Convert.ToByte(image.Height / 8) });
                // The mask runs from 0x80 down to 0x01 and then moves on to the next byte, so each
                // byte holds eight pixels, leftmost first.
                byte currentPixel = 0x80;
                for (int y = 0; y < image.Height; y++)
                {
                    // Each packet is one command byte plus one byte per 8 pixels, so a 160-pixel
                    // row gives a 21-byte packet.
                    byte[] line = new byte[1 + image.Width / 8];
                    line[0] = IMAGE_PIXEL_DATA;
                    int linePos = 1;
                    for (int x = 0; x < image.Width; x++)
                    {
                        if (image.ProcessedImage.GetPixel(x, y).GetBrightness() > 0.5f) { line[linePos] |= currentPixel; }
                        if (currentPixel == 0x01) { currentPixel = 0x80; linePos++; }
                        else { currentPixel >>= 1; }
                    }
                    base.SendPacket(line);
                }
            }
        }
    }


    public class ImageUploadDF6K : ImageUpload
    {
        public ImageUploadDF6K(String filename) : base(filename) { }
        public ImageUploadDF6K(Bitmap i) : base(i) { }

        public override void Upload(String comport)
        {
            using (SerialPort port = new SerialPort(comport))
            {
                port.BaudRate = 38400;
                port.DataBits = 8;
                port.Parity = Parity.None;
                port.StopBits = StopBits.One;
                port.WriteTimeout = 20 * 1000;
                port.ReadTimeout = 20 * 1000;

                // The buffer holds the 8-byte header, Height * Width / 8 pixel bytes and the
                // checksum. For 160 by 80 that is 1610 bytes, of which 1609 are sent. The header
                // fields come from BitConverter, so they are in the machine's byte order
                // (little-endian on x86).
                byte[] data = new byte[10 + ProcessedImage.Height * ProcessedImage.Width / 8];
                // NV page
                BitConverter.GetBytes(0).CopyTo(data, 0);
                // Width
                BitConverter.GetBytes(Convert.ToUInt16(ProcessedImage.Width)).CopyTo(data, 4);
                // Height
                BitConverter.GetBytes(Convert.ToUInt16(ProcessedImage.Height)).CopyTo(data, 6);
                int dataPosition = 8;

                byte currentPixel = 0x80;

                // Rows go out bottom row first, unlike ImageUploadByteStuff, which sends from the
                // top.
                for (int y = ProcessedImage.Height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < ProcessedImage.Width; x++)
                    {
                        if (ProcessedImage.GetPixel(x, y).GetBrightness() > 0.5f) { data[dataPosition] |= currentPixel; }
                        if (currentPixel == 0x01) { currentPixel = 0x80; dataPosition++; }
                        else { currentPixel >>= 1; }
                    }
                }
                /* OK now calculate and add the checksum */
                byte checksum = 0;
                // The checksum is the byte sum of the header and pixel bytes, wrapping modulo 256.
                for (int c = 0; c < dataPosition; c++)
                {
                    checksum += data[c];
                }
                // The port is opened only once the data is ready, and the using block closes it
                // after the write.
                port.Open();
                data[dataPosition++] = checksum;
                port.Write(data, 0, dataPosition);
            }
        }
    }
}
