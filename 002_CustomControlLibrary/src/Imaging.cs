using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Net;
using CustomFunctions;

namespace CustomControlLibrary
{
    public class Imaging
    {
        /// <summary>
        /// Returned as the exact vertical angle, so GetAngularCoefficient can compare it by
        /// equality.
        /// </summary>
        const double PI2 = System.Math.PI / 2.0;

        /// <summary>
        /// Draws an image, scaling to fit the given rectangle.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="image"></param>
        /// <param name="r"></param>
        public static void DrawScaledImage(Graphics g, Image image, Rectangle r)
        {
            // The whole image is stretched into r with no aspect-ratio correction.
            g.DrawImage(image, r, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Creates a background for a given graphics object and pattern image by tiling the image over the given region. Image may be clipped.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="image"></param>
        /// <param name="r"></param>
        public static void DrawTiledImage(Graphics g, Image image, Rectangle r)
        {
            // The wrap mode makes the source rectangle, sized to r, repeat the image instead of
            // leaving empty space past its edge.
            ImageAttributes ia = new ImageAttributes();
            ia.SetWrapMode(System.Drawing.Drawing2D.WrapMode.Tile);
            g.DrawImage(image, r, 0, 0, r.Width, r.Height, GraphicsUnit.Pixel, ia); 
            ia.Dispose();
        }

        public static void DrawImage(Graphics g, Image image, int left, int top)
        {
            g.DrawImage(image, new Rectangle(left, top, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
        }

        public static void DrawDashedLine(Graphics g, Color c, float dashLength, int x1, int y1, int x2, int y2)
        {
            Pen p;
            using (p = new Pen(c, 1))
            {
                p.DashStyle = DashStyle.Custom;
                // Dash and gap are equal. The lengths are in multiples of the pen width, which is
                // 1 here.
                p.DashPattern = new float[] { dashLength, dashLength };
                g.DrawLine(p, x1, y1, x2, y2);
            }
        }

        /// <summary>
        /// Get a ColorMatrix that when applied to a picture will display it with the sepia effect used in some old photography paper inks. See http://www.techrepublic.com/blog/howdoi/how-do-i-convert-images-to-grayscale-or-sepia-tone-using-net/119.
        /// </summary>
        /// <returns></returns>
        public static ColorMatrix SepiaTone()
        {
            // Each row says how much of one input channel feeds the output R, G and B columns. The
            // larger first columns push results toward warm tones.
            return new ColorMatrix(new float[][]{
                new float[]{0.393f, 0.349f,	0.272f,	0, 0},      //Red scale factor
                new float[]{0.769f, 0.686f,	0.534f,	0, 0},      //Green scale factor
                new float[]{0.189f, 0.168f,	0.131f,	0, 0},      //Blue scale factor
                new float[]{0, 0, 0, 1, 0}, 
                new float[]{0, 0, 0, 0, 1}
            });
        }

        /// <summary>
        /// Get a ColorMatrix that when applied to a picture will display it in greyscale. See http://www.techrepublic.com/blog/howdoi/how-do-i-convert-images-to-grayscale-or-sepia-tone-using-net/119.
        /// </summary>
        /// <returns></returns>
        public static ColorMatrix GreyTone()
        {
            // Each column's weights sum to 1, so pure white stays white and R, G and B come out
            // equal.
            return new ColorMatrix(new float[][]{
                new float[]{0.299f, 0.299f,	0.299f,	0, 0},      //Red scale factor
                new float[]{0.587f, 0.587f,	0.587f,	0, 0},      //Green scale factor
                new float[]{0.114f, 0.114f,	0.114f,	0, 0},      //Blue scale factor
                new float[]{0, 0, 0, 1, 0}, 
                new float[]{0, 0, 0, 0, 1}
            });
        }

        public static ColorMatrix ColourWash(Color c)
        {
            // The components are scaled to 0–1 for the matrix. For example, a G of 128 becomes
            // about 0.502.
            float r = (float)c.R / 255;
            float g = (float)c.G / 255;
            float b = (float)c.B / 255;
            float a = (float)c.A / 255;
            // The red input row is zero, so the source red is ignored. Each output channel is (G +
            // B) times the wash component. Example: G 0.5 and B 0.2 with a wash of (1, 0.5, 0)
            // give R 0.7, G 0.35, B 0.
            return new ColorMatrix(new float[][] { 
                new float[]{                  0,                   0,                   0, 0, 0},      //Red scale factor
                new float[]{                  r,                   g,                   b, 0, 0},      //Green scale factor
                new float[]{                  r,                   g,                   b, 0, 0},      //Blue scale factor
                new float[]{                  0,                   0,                   0, 1, 0}, 
                new float[]{                  0,                   0,                   0, 0, 1}
            });
        }
        
        /// <summary>
        /// Loads in an image from a file. Image is an exact size match for the disk file and it retains transparency (where applicable).
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static Image FromFile(string fileName)
        {
            try
            {
                byte[] fileBuf = null;
                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    fileBuf = new byte[fs.Length];
                    fs.Read(fileBuf, 0, (int)fs.Length);
                    fs.Close();
                }
                // The buffer is copied first so the file handle closes at once and the file is not
                // locked. The MemoryStream is left open because GDI+ reads from the stream for the
                // image's lifetime. Embedded colour management is on and validation is off.
                return Bitmap.FromStream(new MemoryStream(fileBuf), true, false);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Performs key ignore for images. Takes in a 0-255 value of what transparency value you wish 
        /// to make fully transparent. Anything larger than the key transparency will have an
        /// increased opacity value. This only works for bitmap images.
        /// </summary>
        /// <param name="transparencyKeyBase255"></param>
        /// <returns></returns>
        public static ImageAttributes TransparentImageAttributes(int transparencyKeyBase255)
        {
            //real number 0...1.0 to fade
            float fltTransparencyFactor;
            // The factor multiplies each pixel's alpha. Key 128 gives about 0.502, so half of the
            // existing opacity remains. Key 255 leaves the alpha unchanged.
            fltTransparencyFactor = transparencyKeyBase255 / 255f;

            // the transformation matrix
            ColorMatrix objCmPicture;
            objCmPicture = new ColorMatrix(new float[][]{
				new float[] {1.0F, 0.0F, 0.0F, 0.0F, 0.0F},
				new float[] {0.0F, 1.0F, 0.0F, 0.0F, 0.0F},
				new float[] {0.0F, 0.0F, 1.0F, 0.0F, 0.0F},
				new float[] {0.0F, 0.0F, 0.0F, fltTransparencyFactor, 0.0F},
				new float[] {0.0F, 0.0F, 0.0F, 0.0F, 1.0F}});

            // the attributes applied to the drawing operation
            ImageAttributes objIaPicture;
            objIaPicture = new ImageAttributes();

            // applying the transformation matrix
            objIaPicture.SetColorMatrix(objCmPicture, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

            return objIaPicture;
        }

        /// <summary>
        /// Generates a thumbnail at too high a quality. Not recommended.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Image GenerateThumbnail(Image original, Size size)
        {
            // The defaults keep the aspect ratio, use a white background and draw no border.
            return GenerateThumbnail(original, size, true, null);
        }

        /// <summary>
        /// Generates a thumbnail at too high a quality. Not recommended.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <param name="BackColor"></param>
        /// <param name="BorderColor"></param>
        /// <param name="BorderWidth"></param>
        /// <returns></returns>
        public static Image GenerateThumbnail(Image original, Size size, Color BackColor, Color BorderColor,  int BorderWidth)
        {
            return GenerateThumbnail(original, size, true, BackColor, BorderColor, BorderWidth, null);
        }

        /// <summary>
        /// Generates a thumbnail at too high a quality. Not recommended.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <param name="maintainRatio"></param>
        /// <param name="ia"></param>
        /// <returns></returns>
        public static Image GenerateThumbnail(Image original, Size size, bool maintainRatio, ImageAttributes ia)
        {
            return GenerateThumbnail(original, size, maintainRatio, Color.White, Color.Black, 0, ia);
        }

        /// <summary>
        /// Produces a thumbnail of the given size. If the ratio is maintained and the image is non-square,
        /// the image is centred on the background colour without x or y axis squashing.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Image GenerateThumbnail(Image original, Size size, bool maintainRatio, Color BackColor, Color BorderColor, int BorderWidth, ImageAttributes ia)
        {
            if (original == null)
            {
                return null;
            }

            // The Argb format keeps an alpha channel. Without it, a Transparent background or
            // later rounded corners would show black.
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb); //This must compulsarily be used instead of PixelFormat.Format32bppRgb so that transparency and hence rounded corners can take place.
            Graphics g = Graphics.FromImage(bmp);
            try
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;


                // Square sources and a false maintainRatio both go to the stretch branch, which
                // fills the whole bitmap.
                if (maintainRatio && original.Width != original.Height)
                {
                    int newX;
                    int newY;
                    int newWidth;
                    int newHeight;
                    if (original.Height > original.Width)
                    {
                        // Example: a 100x200 source into 80x80 gives a width of 80*100/200 = 40
                        // and x = (80-40)/2 = 20. That is a centred column with side bands.
                        newWidth = (bmp.Width * original.Width) / original.Height;
                        newHeight = bmp.Height;
                        newX = (bmp.Width - newWidth) / 2;
                        newY = 0;
                    }
                    else
                    {
                        newWidth = bmp.Width;
                        // Example: a 200x100 source into 80x80 gives a height of 40 and y = 20.
                        newHeight = (bmp.Height * original.Height) / original.Width;
                        newX = 0;
                        newY = (bmp.Height - newHeight) / 2;
                    }

                    // The side bands get a fill only here. With Transparent they keep the bitmap's
                    // initial transparent pixels.
                    if (BackColor != Color.Transparent)
                    {
                        g.Clear(BackColor);
                    }

                    if (ia == null)
                    {
                        g.DrawImage(original, new Rectangle(newX, newY, newWidth, newHeight), 0,0, original.Width, original.Height, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(original, new Rectangle(newX, newY, newWidth, newHeight), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, ia); //Required to retain transparency
                    }
                    if (BorderWidth > 0 && BorderColor != Color.Transparent)
                    {
                        // The border outlines the drawn picture, not the whole bitmap. The size is
                        // reduced by 1 so the right and bottom edges fall inside it.
                        g.DrawRectangle(new Pen(BorderColor, BorderWidth), new Rectangle(newX, newY, newWidth - 1, newHeight - 1));
                    }
                }
                else
                {
                    if (ia == null)
                    {
                        g.DrawImage(original, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        g.DrawImage(original, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, ia); //Required to retain transparency
                    }
                    if (BorderWidth > 0 && BorderColor != Color.Transparent)
                    {
                        g.DrawRectangle(new Pen(BorderColor, BorderWidth), new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1));
                    }
                }
            }
            catch //Likely an out of memory error from the GDI+
            {
            }

            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Generates an 80x80 mobile thumbnail of the image with the video overlay drawn on top and saves a copy of it.
        /// </summary>
        /// <param name="localPath">Path to the full size original file from which to produce the reduced mobile thumbnails.</param>
        /// <param name="savePath"></param>
        public static void GenerateMobileThumbnail(string localPath, string savePath)
        {
            // The source is always an 80x80 thumbnail with the aspect ratio kept and the default
            // white background.
            Image source = Image.FromFile(localPath);
            Image img = GenerateThumbnail(source, new Size(80, 80), true, null);
            source.Dispose();
            Graphics g = Graphics.FromImage(img);
            // The overlay is drawn unscaled at the top-left, so its own pixel size decides how
            // much of the thumbnail it covers.
            DrawImage(g, Properties.Resources.tplay, 0, 0); //The video overlay.
            g.Dispose();
            img.SaveCopy(savePath);
            img.Dispose();
        } 

        /// <summary>
        /// Applies rounded corners with a corner size of 8 and a light gray border.
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Image ApplyRoundedCorners(Image original)
        {
            // The border is 150 of 255 alpha, so it blends with what is under it.
            return ApplyRoundedCorners(original, 8, Color.FromArgb(150, 177, 177, 177)); //Default to a corner of 8 and a light gray border.
        }

        public static Image ApplyRoundedCorners(Image original, int cornerSize, Color borderColour)
        {
            //The image must be PixeFormat 32 or it won't support transparency and the corners won't be ok. PixelFormat16 causes it to crash with an 'out of memory' exception being thrown.
            Bitmap bmp = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmp);
            // The texture brush tiles from the origin. Because the fill also starts at 0,0, the
            // picture lines up pixel for pixel.
            Brush b = new TextureBrush(original);
            // The size is reduced by 1 so the rounded outline stays inside the bitmap.
            Imaging3.FillRoundedRectangle(g, b, 0, 0, original.Width - 1, original.Height - 1, cornerSize);
            if (borderColour != Color.Transparent)
            {
                Imaging3.DrawRoundedRectangle(g, new Pen(borderColour), 0, 0, original.Width - 1, original.Height - 1, cornerSize);
            }
            
            g.Dispose();
            b.Dispose();
            return bmp;
        }

        /// <summary>
        /// Transforms an image to give an impression of glass. The transformation distorts the image slightly to give it a 3-d look.
        /// The distortion may only be applied to images whole height is at least 3x the width.
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Image ApplyGlass(Image original)
        {
            Image img = new Bitmap(original.Width, original.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(img);
            GraphicsPath path = new GraphicsPath();
            // The arc is the upper half of an ellipse 3x the image width, centred horizontally.
            // Its apex sits at a quarter of the height. Joining it to the two top corners closes
            // the highlight region above the curve.
            path.AddArc(-original.Width / 2, original.Height / 4,
            original.Width * 3, original.Height,
            180, 180);
            path.AddLine(new Point(original.Width, 0), new Point(0, 0));
            path.CloseFigure();
            g.DrawImage(original, 0, 0);
            // The fifth row adds 0.1 (about 25 of 255) to R, G and B, brightening only the pixels
            // inside the path.
            ColorMatrix CM = new ColorMatrix(new float[][]{
                new float[]{1, 0, 0, 0, 0},
                new float[]{0, 1, 0, 0, 0},
                new float[]{0, 0, 1, 0, 0},
                new float[]{0, 0, 0, 1, 0},
                new float[]{0.1f, 0.1f, 0.1f, 0, 1}});
            ImageAttributes IA = new ImageAttributes();
            IA.SetColorMatrix(CM);
            Brush b = new TextureBrush(
            original, new Rectangle(0, 0, original.Width, original.Height), IA);
            g.FillPath(b, path);
            g.Dispose();
            path.Dispose();
            IA.Dispose();
            b.Dispose();

            return img;
        }

        /// <summary>
        /// This method merely justs calls the longer version of this function with a certain default set of
        /// parameters that make it simpler on the developer to produce a shadow image.
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static Image ApplyShadow(Image original)
        {
            int addPixels = 5;
            int offsetX = 0;
            int offsetY = 0;
            Color shadowColour = Color.FromArgb(177, 173, 170);
            // The defaults are no offset, a 5-pixel spread, a warm grey and the original size
            // kept.
            return ApplyShadow(original, offsetX, offsetY, addPixels, shadowColour, true);
        }
        
        /// <summary>
        /// Generates a similar image to the original but with a fuzzy drop-shadow. The original size of the image is retained, meaning the drop shadow will overlap the original
        /// picture if there is enough space.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="offsetX">Distance away from the original picture the shadow appears horizontally.</param>
        /// <param name="offsetY">Distance away from the original picture the shadown appears vertically.</param>
        /// <param name="addPixels">The number of pixels that the shadow extends out from the original picture.</param>
        /// <param name="shadowColour"></param>
        /// <param name="retainSize">If true, return an image the same size as the input image, shifting the image to accomodate the shadow.</param>
        /// <returns></returns>
        public static Image ApplyShadow(Image original, int offsetX, int offsetY, int addPixels, Color shadowColour, bool retainSize)
        {
            // Example: with a width of 100 and addPixels 5, the factor is 105 / 100 = 1.05, so the
            // scaled shadow is 105 wide before the offset and padding are added.
            float scaleFactor = ((float)original.Width + (float)addPixels) / (float)original.Width;
            int maxWidth = (int)((float)original.Width * scaleFactor) + System.Math.Abs(offsetX) + addPixels;
            int maxHeight = (int)((float)original.Height * scaleFactor) + System.Math.Abs(offsetY) + addPixels;

            // Float truncation of the scaled size can fall short. These checks keep the canvas at
            // least as large as the unscaled original plus offset plus padding.
            if (original.Width + System.Math.Abs(offsetX) + addPixels > maxWidth)
            {
                maxWidth = original.Width + System.Math.Abs(offsetX) + addPixels;
            }
            if (original.Height + System.Math.Abs(offsetY) + addPixels > maxHeight)
            {
                maxHeight = original.Height + System.Math.Abs(offsetY) + addPixels;
            }

            Image bmp = new Bitmap(maxWidth, maxHeight, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bmp);

            int shadowCanvTransX = 0;
            int shadowCanvTransY = 0;
            int finalImgTransX = 0;
            int finalImgTransY = 0;
            // A positive offset moves the shadow and a negative offset moves the original. Either
            // way both fit on a canvas that starts at 0,0.
            if (offsetX > 0)
            {
                shadowCanvTransX = offsetX;
            }
            else
            {
                finalImgTransX = -offsetX;
            }
            if (offsetY > 0)
            {
                shadowCanvTransY = offsetY;
            }
            else
            {
                finalImgTransY = -offsetY;
            }

            Image img = new Bitmap(original.Width, original.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g2 = Graphics.FromImage(img);
            // GDI+ ColorMatrix rows are input channels and columns are output channels. This one
            // zeroes R, G and B and adds the shadow colour to every pixel. Alpha is scaled to 2%,
            // so each pixel becomes the shadow colour at a faint copy of its own opacity.
            ColorMatrix CM = new ColorMatrix(new float[][]{
                new float[]{0, 0, 0, 0, 0},
                new float[]{0, 0, 0, 0, 0},
                new float[]{0, 0, 0, 0, 0},
                new float[]{0, 0, 0, 0.02f, 0},
                new float[]{(float)shadowColour.R / 255, (float)shadowColour.G / 255, 
                    (float)shadowColour.B / 255, 0, 1}});
            ImageAttributes IA = new ImageAttributes();
            IA.SetColorMatrix(CM);
             g2.DrawImage(original, new Rectangle(0, 0, maxWidth, maxHeight), 0, 0, maxWidth, maxHeight, GraphicsUnit.Pixel, IA);
            IA.Dispose();
            // The shadow layer is scaled by scaleFactor and shifted by the positive part of the
            // offset. Every stamp in the loop below goes through this transform.
            Matrix matrix = new Matrix(scaleFactor, 0, 0, scaleFactor, shadowCanvTransX, shadowCanvTransY);
            g.Transform = matrix;
            // There are three faint stamps per step, slightly displaced. With addPixels 5 that is
            // 15 stamps at 2% alpha, which build up the fuzzy edge. With addPixels 0 no shadow is
            // drawn.
            for (int i = 0; i < addPixels; i++)
            {
                g.DrawImage(img, new Point(i + 1, i + 1));
                g.DrawImage(img, new Point(i + 2, i + 0));
                g.DrawImage(img, new Point(i + 0, i + 2));
            }
            g2.Dispose();
            img.Dispose();
            // The transform is replaced, not combined, so the original is drawn unscaled and
            // shifted only by the negative part of the offset.
            g.Transform = new Matrix(1, 0, 0, 1, finalImgTransX, finalImgTransY);
            g.DrawImage(original, new Point(0, 0));
            g.Dispose();
            matrix.Dispose();
            // The whole canvas, original included, is resampled back to the input size. The
            // picture therefore shrinks slightly rather than being cropped.
            if (retainSize == true && bmp.Size != original.Size)
            {
                Bitmap r = new Bitmap(bmp, original.Width, original.Height);
                bmp.Dispose();
                return r;
            }
            else
            {
                return bmp;
            }
        }

        public static Image GenerateSquareThumbnail(Image original, int size)
        {
            // The default draws no border, so the white colour has no effect.
            return GenerateSquareThumbnail(original, size, Color.White, 0, null); //Default to white background, 0 borderwidth (no border).
        }

        /// <summary>
        /// Produces a square thumbnail without x or y axis squashing if the image is non-square.
        /// This also means that the output can be of two types. Either larger than the size suggests
        /// or smaller. In the former case where the original image is poratit the picked output width
        /// will be picked from the original image by taking the middle of the 
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Image GenerateSquareThumbnail(Image original, int size, Color BorderColor, int BorderWidth)
        {
            return GenerateSquareThumbnail(original, size, BorderColor, BorderWidth, null);
        }

        /// <summary>
        /// Produces a square thumbnail without x or y axis squashing if the image is non-square.
        /// This also means that the output can be of two types. Either larger than the size suggests
        /// or smaller. In the former case where the original image is poratit the picked output width
        /// will be picked from the original image by taking the middle of the 
        /// </summary>
        /// <param name="original"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Image GenerateSquareThumbnail(Image original, int size, Color BorderColor, int BorderWidth, ImageAttributes ia)
        {
            if (original == null)
            {
                return null;
            }

            // The bitmap uses the default 32bpp ARGB format, so pixels outside the drawn area stay
            // transparent.
            Image bmp = new Bitmap(size, size);
            Graphics g = Graphics.FromImage(bmp);
            g.InterpolationMode = InterpolationMode.HighQualityBilinear;


            if (original.Width != original.Height)
            {
                int srcwidth; //Picking region = width of square.
                int srcheight; //Picking region = height of square.
                int srcx;
                int srcy;

                if (original.Height > original.Width)
                {
                    // For a portrait source, a square as wide as the source is cut from the
                    // vertical middle region.
                    srcwidth = original.Width;
                    srcheight = original.Width;
                    srcx = 0;
                    // Example: for 200x300, 150 - 100 = 50, then halved to 25. The crop therefore
                    // starts 25 rows down, not 50.
                    srcy = (original.Height) / 2 - srcheight / 2;
                    srcy /= 2; //For some reason this doesn't produce an accurately centered crop with just  srcy = (original.Height) / 2 - srcheight / 2. 
                    //This value of 4 is a bit of hack-junk. I'm not sure why it works this way, but it seems to.
                    //Maybe the original picture is not the width claimed? Maybe it's larger than this? Or maybe it's smaller?
                }
                else
                {
                    srcwidth = original.Height;
                    srcheight = original.Height;
                    // Example: for 300x200, srcx = 150 - 100 = 50, giving columns 50 to 249.
                    srcx = (original.Width) / 2 - srcwidth / 2;
                    srcy = 0;
                }

                if (ia == null)
                {
                    g.DrawImage(original, new Rectangle(0, 0, size, size), srcx, srcy, srcwidth, srcheight, GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(original, new Rectangle(0, 0, size, size), srcx, srcy, srcwidth, srcheight, GraphicsUnit.Pixel, ia);
                }
                if (BorderWidth > 0)
                {
                    // Unlike GenerateThumbnail, the border is drawn even when BorderColor is
                    // Transparent, as long as the width is positive.
                    g.DrawRectangle(new Pen(BorderColor, BorderWidth), new Rectangle(0, 0, size - 1, size - 1));
                }
            }
            else
            {
                if (ia == null)
                {
                    g.DrawImage(original, new Rectangle(0, 0, size, size), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(original, new Rectangle(0, 0, size, size), 0, 0, original.Width, original.Height, GraphicsUnit.Pixel, ia);
                }

                if (BorderWidth > 0)
                {
                    g.DrawRectangle(new Pen(BorderColor, BorderWidth), new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1));
                }
            }

            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Blurs the whole image with the given blur size.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="blurSize"></param>
        /// <returns></returns>
        public static Bitmap Blur(Bitmap image, int blurSize)
        {
            return Blur(image, new Rectangle(0, 0, image.Width, image.Height), blurSize);
        }

        /// <summary>
        /// Blurs the given rectangle of the image with the given blur size.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="rectangle"></param>
        /// <returns></returns>
        public static Bitmap Blur(Bitmap image, Rectangle rectangle, int blurSize)
        {
            Bitmap blurred = new Bitmap(image.Width, image.Height);

            // make an exact copy of the bitmap provided
            using (Graphics graphics = Graphics.FromImage(blurred))
                graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height),
                    new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);

            // Look at every pixel in the blur rectangle
            for (int xx = rectangle.X; xx < rectangle.X + rectangle.Width; xx++)
            {
                for (int yy = rectangle.Y; yy < rectangle.Y + rectangle.Height; yy++)
                {
                    int avgR = 0, avgG = 0, avgB = 0;
                    int blurPixelCount = 0;

                    // average the color of the red, green and blue for each pixel in the
                    // blur size while making sure you don't go outside the image bounds
                    for (int x = xx; (x < xx + blurSize && x < image.Width); x++)
                    {
                        for (int y = yy; (y < yy + blurSize && y < image.Height); y++)
                        {
                            // The window reads from the bitmap being written, so earlier averages
                            // feed later ones and the smearing carries toward the bottom-right.
                            Color pixel = blurred.GetPixel(x, y);

                            avgR += pixel.R;
                            avgG += pixel.G;
                            avgB += pixel.B;

                            blurPixelCount++;
                        }
                    }

                    // blurSize must be at least 1. With 0 the pixel count stays 0 and the integer
                    // division throws.
                    avgR = avgR / blurPixelCount;
                    avgG = avgG / blurPixelCount;
                    avgB = avgB / blurPixelCount;

                    // now that we know the average for the blur size, set each pixel to that color
                    for (int x = xx; x < xx + blurSize && x < image.Width && x < rectangle.X + rectangle.Width; x++)
                        for (int y = yy; y < yy + blurSize && y < image.Height && y < rectangle.Y + rectangle.Height; y++)
                            blurred.SetPixel(x, y, System.Drawing.Color.FromArgb(avgR, avgG, avgB));
                }
            }

            return blurred;
        }

        /// <summary>
        /// Sets the opacity of an image.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="opacity"></param>
        /// <returns></returns>
        public static Image SetImageOpacity(Image image, float opacity)
        {
            try
            {
                Bitmap newImg = new Bitmap(image.Width, image.Height);
                using (Graphics gfx = Graphics.FromImage(newImg))
                {
                    ColorMatrix matrix = new ColorMatrix();
                    // Matrix33 is the alpha scale. 0.5 halves every pixel's alpha, and 1 leaves
                    // the opacity as it was.
                    matrix.Matrix33 = opacity;
                    ImageAttributes attributes = new ImageAttributes();
                    attributes.SetColorMatrix(
                        matrix,
                        ColorMatrixFlag.Default,
                        ColorAdjustType.Bitmap);
                    gfx.DrawImage(image, new Rectangle(0, 0, newImg.Width, newImg.Height),
                        0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                }
                return newImg;
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Gives an image a new colour profile based on the colour matrix passed. As well as direct colour changes can also be used
        /// to alter the operations by altering the opacity of the image.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="matrix"></param>
        /// <param name="opacity"></param>
        /// <returns></returns>
        public static Image SetImageMatrix(Image image, ColorMatrix matrix, float opacity = 1)
        {
            try
            {
                Bitmap newImg = new Bitmap(image.Width, image.Height);
                using (Graphics gfx = Graphics.FromImage(newImg))
                {
                    ImageAttributes attributes = new ImageAttributes();
                    // The caller's matrix is changed in place. Its alpha scale is overwritten with
                    // opacity, 1 by default.
                    matrix.Matrix33 = opacity;
                    attributes.SetColorMatrix(
                        matrix,
                        ColorMatrixFlag.Default,
                        ColorAdjustType.Bitmap);
                    gfx.DrawImage(image, new Rectangle(0, 0, newImg.Width, newImg.Height),
                        0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                }
                return newImg;
            }
            catch (Exception ex)
            {
                LogDebug.WriteLine(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Shadow implementation that produces text or an image output with a fuzzy reflection. At some point we should amalgamate
        /// the behaviours of ApplyShadow and GenerateReflection so that we can create an image that is both reflected and has a drop-shadow.
        /// </summary>
        /// <param name="original"></param>
        /// <param name="fromOpacity"></param>
        /// <param name="stepSize"></param>
        /// <param name="reflectionHeight"></param>
        /// <returns></returns>
        public static Image GenerateReflection(Image original, int fromOpacity, int stepSize, int reflectionHeight)
        {
            // The reflection height is clamped to the source height, because the bands below are
            // read from the flipped source.
            int reflectionHeightMax = reflectionHeight > original.Height ? original.Height : reflectionHeight;
            Image flippedImage = new Bitmap(original);
            flippedImage.RotateFlip(RotateFlipType.Rotate180FlipX);
            Image imgReflection = new Bitmap(original.Width, reflectionHeightMax, PixelFormat.Format32bppArgb);
            Graphics g2 = Graphics.FromImage(imgReflection);

            // Integer division drops the remainder rows. For example, a height of 95 with stepSize
            // 10 gives 9 bands and leaves 5 rows transparent. stepSize must be positive. If it
            // exceeds the height, no band is drawn.
            int steps = reflectionHeightMax / stepSize;
            float opacity = fromOpacity;
            // Example: fromOpacity 200 over 10 steps lowers the opacity by 20 per band, giving
            // 200, 180, … 20. Each band's alpha is then scaled by opacity / 255.
            float stepToOpacity = opacity / steps;
            for (int i = 0; i < steps; i++)
            {
                //The image attributes are far more intensive in processing than the lines directly above. Making them cached seems to have only a minor effect on performance, while the measureable performance gain is to place them into the looping code where we can take advantage of the opacity variable changing it's value each time.
                g2.DrawImage(flippedImage, new Rectangle(0, i * stepSize, original.Width, stepSize), 0, i * stepSize, original.Width, stepSize, GraphicsUnit.Pixel, TransparentImageAttributes((int)opacity)); 

                opacity -= stepToOpacity;
            }

            g2.Dispose();
            flippedImage.Dispose();
            return imgReflection;
        }

        /// <summary>
        /// Function draws an image, then draws a fuzzy reflection underneath it using the colour passed in.
        /// Based on http://www.codeproject.com/Articles/15276/Draw-text-with-Dropshadow-on-a-Graphics-Object-in.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="image"></param>
        /// <param name="backgroundColor"></param>
        /// <param name="destinationRectangle"></param>
        /// <param name="reflectivity"></param>
        public static void DrawReflection(Graphics graphics, Image image, Color backgroundColor, Rectangle destinationRectangle, int reflectivity)
        {
            //	Create the partial image
            int partialHeight = (image.Height * reflectivity) / 255;
            using (Image partialImage = new Bitmap(image.Width, partialHeight, PixelFormat.Format32bppArgb))
            {
                //	Draw the partial image
                Graphics partialGraphics = Graphics.FromImage(partialImage);
                // The bottom partialHeight rows of the source are copied, so after the flip the
                // picture's lower edge sits at the top of the reflection.
                partialGraphics.DrawImage(image, new Rectangle(0, 0, partialImage.Width, partialImage.Height),
                                   0, image.Height - partialImage.Height,
                                   partialImage.Width, partialImage.Height,
                                   GraphicsUnit.Pixel);
                partialGraphics.Dispose();

                //	Flip the image upside-down
                partialImage.RotateFlip(RotateFlipType.Rotate180FlipX);

                //	Create the reflected rectangle
                Rectangle reflectedRectangle = new Rectangle(destinationRectangle.X, destinationRectangle.Y, destinationRectangle.Width, (destinationRectangle.Height * reflectivity) / 255);

                //	Draw the reflection
                graphics.DrawImage(partialImage, reflectedRectangle);

                //	Draw the reflective gradient
                using (LinearGradientBrush linear = new LinearGradientBrush(reflectedRectangle, Color.FromArgb(255 - reflectivity, backgroundColor), backgroundColor, 90, false))
                {
                    graphics.FillRectangle(linear, reflectedRectangle);
                }
            }
        }

        /// <summary>
        /// Produces an image with a fuzzy reflection beneath.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="image"></param>
        /// <param name="backgroundColor"></param>
        /// <param name="imageRectangle"></param>
        /// <param name="reflectivity"></param>
        /// <returns></returns>
        public static void DrawImageWithReflection(Graphics graphics, Image image, Color backgroundColor, Rectangle imageRectangle, int reflectivity)
        {
            //Need to draw just the image on the graphics surface first. Only once complete we need to produce a reflection based on it.
            //Also by drawing the base images onto the imageRectangle and the reflections beneath it, we can implement image stacking to create a scrolling gallery.
            DrawScaledImage(graphics, image, imageRectangle); //Draw the regular image in place of the image rectangle.

            // The reflection area starts directly under the picture and is the same size. Only its
            // upper reflectivity/255 share is painted.
            Rectangle reflectedRectangle = new Rectangle(imageRectangle.X, 
                imageRectangle.Y + imageRectangle.Height, 
                imageRectangle.Width, 
                imageRectangle.Height);

            //	Create the partial image
            int partialHeight = (image.Height * reflectivity) / 255;
            Image partialImage = new Bitmap(image.Width, partialHeight);

            //	Draw the partial image
            Graphics partialGraphics = Graphics.FromImage(partialImage);
            partialGraphics.DrawImage(image, new Rectangle(0, 0, partialImage.Width, partialImage.Height),
                               0, image.Height - partialImage.Height,
                               partialImage.Width, partialImage.Height,
                               GraphicsUnit.Pixel);
            partialGraphics.Dispose();

            //	Flip the image upside-down
            partialImage.RotateFlip(RotateFlipType.Rotate180FlipX);

            //	Create the reflected rectangle
            Rectangle reflectedRectangleReference = new Rectangle(reflectedRectangle.X, reflectedRectangle.Y, reflectedRectangle.Width, (reflectedRectangle.Height * reflectivity) / 255);

            //	Draw the reflection
            graphics.DrawImage(partialImage, reflectedRectangleReference);

            //	Draw the reflective gradient
            LinearGradientBrush linear = new LinearGradientBrush(reflectedRectangleReference, Color.FromArgb(255 - reflectivity, backgroundColor), backgroundColor, 90, false);
            graphics.FillRectangle(linear, reflectedRectangleReference);
            linear.Dispose();
        }

        /// <summary>
        /// Produces a transparent image from PNG source with a fuzzy shadow in the colour passed as the parameter,
        /// use this in the DrawText() override for custom rendering.
        /// ASP.NET Adaption of http://www.codeproject.com/Articles/15276/Draw-text-with-Dropshadow-on-a-Graphics-Object-in.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="point"></param>
        /// <param name="strText"></param>
        /// <param name="fnt"></param>
        /// <param name="clrFore"></param>
        /// <param name="clrBack"></param>
        /// <param name="blurAmount"></param>
        public static void DrawImageFromText(Graphics graphics, Point point, string strText, System.Drawing.Font fnt, Color clrFore, Color clrBack, int blurAmount)
        {
            Bitmap memImage = null;
            // A screen-based Graphics is used only to measure the text before any bitmap exists.
            using (Graphics offScreenMemGfx = Graphics.FromHwnd(IntPtr.Zero))
            {
                SizeF textSize = offScreenMemGfx.MeasureString(strText, fnt);
                using (Bitmap memBitmap = new Bitmap((int)textSize.Width, (int)textSize.Height))
                {
                    using (Graphics memgfx = Graphics.FromImage(memBitmap))
                    {
                        // The shadow brush keeps only 16 of 255 alpha. Density comes from stacking
                        // copies below.
                        using (SolidBrush brBack = new SolidBrush(Color.FromArgb(16, clrBack.R, clrBack.G, clrBack.B)))
                        {
                            using (SolidBrush brFore = new SolidBrush(clrFore))
                            {
                                memgfx.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                memgfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                memgfx.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                                memgfx.DrawString(strText, fnt, brBack, 0, 0);
                                // The canvas grows by blurAmount in each direction to hold the
                                // spread copies.
                                memImage = new Bitmap(memBitmap.Width + blurAmount, memBitmap.Height + blurAmount);

                                using (Graphics memgfxDropShadow = Graphics.FromImage(memImage))
                                {
                                    memgfxDropShadow.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                    memgfxDropShadow.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
                                    memgfxDropShadow.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                                    // There are (blurAmount + 1)² stamps. Blur 4 gives 25 stamps
                                    // at alpha 16, which builds a soft halo that is darkest where
                                    // most stamps overlap.
                                    for (int x = 0; x <= blurAmount; x++)
                                    {
                                        for (int y = 0; y <= blurAmount; y++)
                                        {
                                            memgfxDropShadow.DrawImageUnscaled(memBitmap, x, y);
                                        }
                                    }
                                    // Drawing at half the blur offset puts the sharp text near the
                                    // centre of the halo.
                                    memgfxDropShadow.DrawString(strText, fnt, brFore, (blurAmount / 2), (blurAmount / 2));
                                }
                            }
                        }
                    }
                }
            }
            graphics.DrawImageUnscaled(memImage, point);
        }

        public static void FitText(Graphics g, Rectangle r, string upperText, string lowerText, Font upperFont, Font lowerFont,
            Brush upperBrush, Brush lowerBrush)
        {
            // The sizes start 1 point low because the loop adds 1 before its first measurement.
            // Measuring therefore starts at the passed size.
            Font securedUpperFont = new Font(upperFont.FontFamily, upperFont.Size - 1);
            Font securedLowerFont = new Font(lowerFont.FontFamily, lowerFont.Size - 1);
            // The height is split by character count. Example: a height of 100 with 3 upper and 7
            // lower characters gives 30 and 70. At least one text must be non-empty, or the
            // integer division throws.
            int securedUpperArea = (r.Height * upperText.Length) / (lowerText.Length + upperText.Length);
            int securedLowerArea = r.Height - securedUpperArea;
            // If one share truncates to 0, the other is set to half the height instead of the full
            // height.
            if (securedUpperArea == 0) securedLowerArea = r.Height / 2;
            if (securedLowerArea == 0) securedUpperArea = r.Height / 2;
            using (System.Drawing.StringFormat upperFormat = new System.Drawing.StringFormat())
            {
                using (System.Drawing.StringFormat lowerFormat = new System.Drawing.StringFormat())
                {
                    upperFormat.Alignment = System.Drawing.StringAlignment.Center;
                    if (lowerText != "") upperFormat.LineAlignment = System.Drawing.StringAlignment.Near;
                    else upperFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    upperFormat.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;

                    lowerFormat.Alignment = System.Drawing.StringAlignment.Center;
                    if (upperText != "") lowerFormat.LineAlignment = System.Drawing.StringAlignment.Far;
                    else lowerFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    lowerFormat.FormatFlags = System.Drawing.StringFormatFlags.FitBlackBox;

                    bool exceeded = false;
                    SizeF stringSize;
                    //For upper:
                    SizeF layoutSize = new SizeF(r.Width, securedUpperArea + 50);
                    if (upperText != "")
                    {
                        while (!exceeded)
                        {
                            // The font grows one point at a time until the text exceeds the width
                            // or its share. The loop ends only on overflow.
                            securedUpperFont = new Font(securedUpperFont.FontFamily, securedUpperFont.Size + 1);
                            stringSize = g.MeasureString(upperText, securedUpperFont, layoutSize, upperFormat);
                            if (stringSize.Width > r.Width || stringSize.Height > securedUpperArea)
                            {
                                exceeded = true;
                            }
                        }

                        //Now back off by one.
                        securedUpperFont = new Font(securedUpperFont.FontFamily, securedUpperFont.Size - 1);
                        // The whole rectangle is the layout. Near alignment keeps the upper text
                        // at the top, and the lower text uses Far alignment at the bottom.
                        g.DrawString(upperText, securedUpperFont,
                            upperBrush, r, upperFormat);
                    }

                    exceeded = false;
                    layoutSize = new SizeF(r.Width, securedLowerArea + 50);
                    if (lowerText != "")
                    {
                        while (!exceeded)
                        {
                            securedLowerFont = new Font(securedLowerFont.FontFamily, securedLowerFont.Size + 1);
                            stringSize = g.MeasureString(lowerText, securedLowerFont, layoutSize, lowerFormat);
                            if (stringSize.Width > r.Width || stringSize.Height > securedLowerArea)
                            {
                                exceeded = true;
                            }
                        }
                        //Now back off by one.
                        securedLowerFont = new Font(securedLowerFont.FontFamily, securedLowerFont.Size - 1);
                        g.DrawString(lowerText, securedLowerFont, lowerBrush, r, lowerFormat);
                    }
                }
            }
            securedUpperFont.Dispose();
            securedLowerFont.Dispose();
        }

        /// <summary>
        /// Fits text into a given boundary. Text along a single line with no return character support.
        /// </summary>
        /// <param name="stdFont"></param>
        /// <param name="text"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void FitText(Font stdFont, string text, Graphics g, Rectangle r, Brush b)
        {
            try
            {
                Font f = stdFont;
                float fSize = f.SizeInPoints;
                // The size floor stops shrinking once fSize reaches 5. The postfix decrement
                // builds each font at the pre-decrement size, so the first pass repeats the
                // original size.
                while (g.MeasureString(text, f).Width > r.Width && fSize > 5)
                {
                    // The style is kept, but each step uses SizeInPoints with the family's default
                    // unit.
                    f = new Font(f.FontFamily, fSize--, f.Style);
                }
                g.DrawString(text, f, b, r);
            }
            catch //Should be variables argument exception
            {
                g.DrawString(text, stdFont, b, r);
            }
        }


        public static Image GetImageFromURL(string url)
        {
            WebClient client = new WebClient();
            Stream stream = client.OpenRead(url);
            // The Bitmap reads the picture while the stream is open. The stream is closed only
            // afterward.
            Bitmap loaded = new Bitmap(stream);
            Bitmap bitmap = new Bitmap(loaded);
            loaded.Dispose();
            stream.Close();
            return bitmap;
        }

        /// <summary>
        /// Fits a single line of text into a given rectangle on a graphics object.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="b"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void FitText(string text, Font f, Brush b, Graphics g, Rectangle r)
        {
            FitText(text, f, b, g, (RectangleF)r);
        }

        /// <summary>
        /// Fits a single line of text into a given rectangle on a graphics object.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="b"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void FitText(string text, Font f, Brush b, Graphics g, RectangleF r)
        {
            try
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                // Typographic format measures without GDI+ padding, so the scale ratios match the
                // glyph extent.
                SizeF strSize = g.MeasureString(text, f, int.MaxValue, StringFormat.GenericTypographic);
                // Width and height are scaled separately, so the text is stretched to fill the
                // rectangle exactly and the aspect ratio is not kept. Example: text 50x10 in a
                // 100x40 box is scaled 2x across and 4x down.
                float scaleRatioWidth = r.Width / strSize.Width;
                float scaleRatioHeight = r.Height / strSize.Height;
                g.TranslateTransform(r.X, r.Y);
                g.ScaleTransform(scaleRatioWidth, scaleRatioHeight);
                g.DrawString(text, f, b, 0, 0, StringFormat.GenericTypographic);
                // Any transform already set on g is cleared here, and the AntiAlias hint stays set
                // afterward.
                g.ResetTransform();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fits a multi-line string of text into a given rectangle on a graphics object.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="b"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void FitTextMultiLine(string text, Font f, Brush b, Graphics g, Rectangle r)
        {
            // Each Replace roughly halves a run of spaces, so runs of up to eight spaces collapse
            // to one. Longer runs leave empty words. Every word gets its own line.
            string[] sText = text.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            // An empty text still splits into one empty word, so the divisor is at least 1. The
            // integer division leaves the remainder rows unused.
            int lineHeight = r.Height / sText.Length;

            for (int i = 0; i < sText.Length; i++)
            {
                // Rows are placed from 0,0, so only r's width and height are used, not its
                // position.
                Rectangle newRect = new Rectangle(0, lineHeight * i, r.Width, lineHeight);
                // Each word is stretched to fill its own row.
                FitText(sText[i], f, b, g, newRect);
            }
        }

        /// <summary>
        /// Fits two multi-line strings of text into a given rectangle on a graphics object.
        /// Every word of both strings is given a line of equal height.
        /// </summary>
        /// <param name="text1"></param>
        /// <param name="f1"></param>
        /// <param name="b1"></param>
        /// <param name="text2"></param>
        /// <param name="f2"></param>
        /// <param name="b2"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void Fit2TextMultiLine(string text1, Font f1, Brush b1, string text2, Font f2, Brush b2,
            Graphics g, Rectangle r)
        {
            string[] sText1 = text1.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            string[] sText2 = text2.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            // Both texts share one equal line height. Example: a height of 100 with 3 and 2 words
            // gives 20 per line.
            int lineHeight = r.Height / (sText1.Length + sText2.Length);

            for (int i = 0; i < sText1.Length; i++)
            {          
                Rectangle newRect = new Rectangle(0, lineHeight * i, r.Width, lineHeight);
                FitText(sText1[i], f1, b1, g, newRect);
            }

            for (int i = 0; i < sText2.Length; i++)
            {
                // The second text's rows continue after the first text's rows.
                Rectangle newRect = new Rectangle(0, lineHeight * (i + sText1.Length), r.Width, lineHeight);
                FitText(sText2[i], f2, b2, g, newRect);
            }
        }

        /// <summary>
        /// Fits a multi-line string of text into a given rectangle on a graphics object.
        /// Works as above but with intelligent line break placement. However the 
        /// algorithm does not yet work.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="b"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void FitTextMultiLineIntelligent(string text, Font f, Brush b, Graphics g, Rectangle r)
        {
            string[] sText = text.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            string temp = "";
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            for (int i = 0; i < sText.Length; i++)
            {
                // A word of three characters or fewer, when not last and with nothing pending, is
                // held and prefixed to the next word. Example: "a big cat" gives "a big" and
                // "cat".
                if (sText[i].Length <= 3 && (i + 1) < sText.Length && temp == "")
                {
                    temp = sText[i] + " ";
                }
                else
                {
                    
                    al.Add(temp + sText[i]);
                    temp = "";
                }
            }
            
            string[] newText = new string[al.Count];           
            al.CopyTo(newText);
            //Work out number of characters in string arrays.
            int charCnt = 0;
            for (int i = 0; i < newText.Length; i++)
            {
                charCnt += newText[i].Length;
            }
            int charFinder = 0;
            for (int i = 0; i < newText.Length; i++)
            {
                // This sums to (lines - 1) × charCnt, so each line's share (charCnt - length) /
                // charFinder adds up to 1. Shorter lines get more height. Example: lines of 2 and
                // 6 characters give 6/8 and 2/8 of the height.
                charFinder += charCnt - newText[i].Length;
            }
            
            float yOffset = 0;
            for (int i = 0; i < newText.Length; i++)
            {
                float rPorpotion = (float)(charCnt - newText[i].Length) / charFinder * (float)r.Height;
                RectangleF newRect = new RectangleF(0, yOffset, r.Width, rPorpotion);
                // Each line's rectangle height comes from its share, so shorter lines are drawn
                // taller.
                FitText(newText[i], f, b, g, newRect);
                yOffset += rPorpotion;
               
            }
        }

        /// <summary>
        /// Fits a multi-line string of text into a given rectangle on a graphics object.
        /// Works as above but with intelligent line break placement. However the 
        /// algorithm does not yet work.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="f"></param>
        /// <param name="b"></param>
        /// <param name="g"></param>
        /// <param name="r"></param>
        public static void Fit2TextMultiLineIntelligent(string text1, Font f1, Brush b1, string text2, Font f2, Brush b2, Graphics g, Rectangle r)
        {
            //First work out the total combined lines of research for the string.
            string[] sText1 = text1.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            string[] sText2 = text2.Trim().Replace("  ", " ").Replace("  ", " ").Replace("  ", " ").Split(' ');
            string temp = "";
            System.Collections.ArrayList al = new System.Collections.ArrayList();

            for (int i = 0; i < sText1.Length; i++)
            {
                if (sText1[i].Length <= 3 && (i + 1) < sText1.Length && temp == "")
                {
                    temp = sText1[i] + " ";
                }
                else
                {
                    
                    al.Add(temp + sText1[i]);
                    temp = "";
                }
            }
            
            string[] newText1 = new string[al.Count];
            al.CopyTo(newText1);

            string temp2 = "";
            System.Collections.ArrayList al2 = new System.Collections.ArrayList();

            for (int i = 0; i < sText2.Length; i++)
            {
                if (sText2[i].Length <= 3 && (i + 1) < sText2.Length && temp2 == "")
                {
                    temp2 = sText2[i] + " ";
                }
                else
                {

                    al2.Add(temp2 + sText2[i]);
                    temp2 = "";
                }
            }
            string[] newText2 = new string[al2.Count];
            al2.CopyTo(newText2);
            

            //Work out number of characters in string arrays.
            int charCnt = 0;
            // An empty text still gives one empty entry after splitting. The guards keep that
            // entry out of the counts and the drawing.
            if (!string.IsNullOrEmpty(text1))
            {
                for (int i = 0; i < newText1.Length; i++)
                {
                    charCnt += newText1[i].Length;
                }
            }
            if (!string.IsNullOrEmpty(text2))
            {             
                for (int i = 0; i < newText2.Length; i++)
                {
                    charCnt += newText2[i].Length;
                } 
            }


            int charFinder = 0;
            if (!string.IsNullOrEmpty(text1))
            {            
                for (int i = 0; i < newText1.Length; i++)
                {
                    charFinder += charCnt - newText1[i].Length;
                }
            }
            if (!string.IsNullOrEmpty(text2))
            {
                for (int i = 0; i < newText2.Length; i++)
                {
                    charFinder += charCnt - newText2[i].Length;
                }
            }

            float yOffset = 0;
            if (!string.IsNullOrEmpty(text1))
            {           
                for (int i = 0; i < newText1.Length; i++)
                {
                    float rPorpotion = (float)(charCnt - newText1[i].Length) / charFinder * (float)r.Height;
                    RectangleF newRect = new RectangleF(0, yOffset, r.Width, rPorpotion);
                    FitText(newText1[i], f1, b1, g, newRect);
                    yOffset += rPorpotion;
                }
            }

            if (!string.IsNullOrEmpty(text2))
            {
                for (int i = 0; i < newText2.Length; i++)
                {
                    float rPorpotion = (float)(charCnt - newText2[i].Length) / charFinder * (float)r.Height;
                    RectangleF newRect = new RectangleF(0, yOffset, r.Width, rPorpotion);
                    FitText(newText2[i], f2, b2, g, newRect);
                    yOffset += rPorpotion;
                } 
            }       
        }      

        #region Add QuadWarping - Distort function from http://www.codeproject.com/cs/media/QuadConverter.asp.

        /// <summary>
        /// Produces the a distored image from input passed
        /// </summary>
        /// <param name="sourceBitmap">Input image</param>
        /// <param name="topleft">Top Left to Right Distort Point</param>
        /// <param name="topright">Top Right to Right Distort Point</param>
        /// <param name="bottomleft">Bottom Left to Right Distort Point</param>
        /// <param name="bottomright">Bottom Right to Right Distort Point</param>
        /// <returns>distored image</returns>
        public static Bitmap Distort(Bitmap sourceBitmap, Point topleft, Point topright, Point bottomleft, Point bottomright)
        {
            double width = sourceBitmap.Width;
            double height = sourceBitmap.Height;

            // The order is clockwise (A top-left, B top-right, C bottom-right, D bottom-left),
            // which the named lines below depend on.
            Point[] destPoints = new Point[] { topleft, topright, bottomright, bottomleft };

            //Calculates the required size of the output image

            int maxWidth = int.MinValue;
            int maxHeight = int.MinValue;
            foreach (Point p in destPoints)
            {
                maxWidth = Math.Max(maxWidth, p.X);
                maxHeight = Math.Max(maxHeight, p.Y);
            }

            //Outs with the old
            Bitmap distorted = new Bitmap(maxWidth, maxHeight);

            //and in with the new
            PointF ptA = topleft;
            PointF ptB = topright;
            PointF ptC = bottomright;
            PointF ptD = bottomleft;

            PointF[] lineAB = new PointF[] { ptA, ptB };
            PointF[] lineAD = new PointF[] { ptA, ptD };
            PointF[] lineDC = new PointF[] { ptD, ptC };
            PointF[] lineBC = new PointF[] { ptC, ptB };
            PointF[] lineAC = new PointF[] { ptA, ptC };
            PointF[] lineBD = new PointF[] { ptD, ptB };

            float slopeAB, slopeBD, slopeAD;
            float slopeAC, slopeBC, slopeDC;

            //Calculates the slopes for the original and destination lines. We use them to find the intersection point.

            slopeAC = GetAngularCoefficient(lineAC);
            slopeBD = GetAngularCoefficient(lineBD);
            KeyValuePair<PointF, float> m = new KeyValuePair<PointF, float>(ptA, slopeAC);
            KeyValuePair<PointF, float> l = new KeyValuePair<PointF, float>(ptB, slopeBD);
            // The diagonal intersection is computed here.
            PointF diagonalIntersection = GetIntersection(new KeyValuePair<PointF, float>[] { m, l }).Value;

            slopeAB = GetAngularCoefficient(lineAB);
            slopeDC = GetAngularCoefficient(lineDC);
            slopeAD = GetAngularCoefficient(lineAD);
            slopeBC = GetAngularCoefficient(lineBC);

            // These are the vanishing points of the opposite edge pairs. Null means the pair is
            // parallel, and each pixel then uses the edge's own slope.
            PointF? pts1 = GetIntersection(new KeyValuePair<PointF, float>[] { 
                    new KeyValuePair<PointF, float>(ptB, slopeAB), 
                    new KeyValuePair<PointF, float>(ptC, slopeDC) });

            PointF? pts2 = GetIntersection(new KeyValuePair<PointF, float>[] { 
                    new KeyValuePair<PointF, float>(ptA, slopeAD), 
                    new KeyValuePair<PointF, float>(ptB, slopeBC) });

            //The calculation starts from here.
            for (int y = 0; y < maxHeight; y++)
            {
                for (int x = 0; x < maxWidth; x++)
                {
                    PointF pointDest = new PointF(x, y);

                    float pts1Slope = pts1.HasValue ? GetAngularCoefficient(new PointF[] { pts1.Value, pointDest }) : slopeAB;
                    float pts2Slope = pts2.HasValue ? GetAngularCoefficient(new PointF[] { pts2.Value, pointDest }) : slopeBC;

                    // E and F are where the line through the pixel toward the first vanishing
                    // point meets the left and right edges. Fallbacks of A and C are used when no
                    // intersection exists.
                    PointF ptE = GetIntersection(new KeyValuePair<PointF, float>[] { 
                        new KeyValuePair<PointF, float>(pointDest, pts1Slope), 
                        new KeyValuePair<PointF, float>(ptA, slopeAD) }).GetValueOrDefault(ptA);

                    PointF ptF = GetIntersection(new KeyValuePair<PointF, float>[] { 
                        new KeyValuePair<PointF, float>(pointDest, pts1Slope), 
                        new KeyValuePair<PointF, float>(ptB, slopeBC) }).GetValueOrDefault(ptC);

                    // H and G are where the line toward the second vanishing point meets the top
                    // and bottom edges.
                    PointF ptH = GetIntersection(new KeyValuePair<PointF, float>[] { 
                        new KeyValuePair<PointF, float>(pointDest, pts2Slope), 
                        new KeyValuePair<PointF, float>(ptA, slopeAB) }).GetValueOrDefault(ptB);

                    PointF ptG = GetIntersection(new KeyValuePair<PointF, float>[] { 
                        new KeyValuePair<PointF, float>(pointDest, pts2Slope), 
                        new KeyValuePair<PointF, float>(ptD, slopeDC) }).GetValueOrDefault(ptD);

                    double distEGDest = GetDistance(ptH, pointDest);
                    double distEG = GetDistance(ptE, pointDest);
                    double distFHDest = GetDistance(ptH, ptG);
                    double distFH = GetDistance(ptE, ptF);

                    // If the pixel lies beyond the far end of its cross-line, the distance becomes
                    // negative, so it maps to a negative source coordinate.
                    if (distFH < GetDistance(ptF, pointDest))
                    {
                        distEG = -distEG;
                    }
                    if (distFHDest < GetDistance(ptG, pointDest))
                    {
                        distEGDest = -distEGDest;
                    }

                    // The source coordinate is the fraction of the cross-line covered, times the
                    // source size. Example: halfway across a 200-wide source gives dx 100.
                    double dy = (height * distEGDest) / distFHDest;
                    double dx = (width * distEG) / distFH;

                    int x0 = (int)Math.Floor(dx);
                    int y0 = (int)Math.Floor(dy);

                    if ((x0 >= -1 && x0 <= width) || (y0 >= -1 && y0 <= height))
                    {
                        double ax = dx - x0;
                        double ax1 = 1 - ax;

                        double ay = dy - y0;
                        double ay1 = 1 - ay;

                        // Holds the 2x2 neighbourhood as R, G, B, A. Alpha 255 marks a real pixel.
                        double[,,] pixels = new double[2, 2, 4];
                        for (int ro = 0; ro < 2; ro++)
                        {
                            for (int col = 0; col < 2; col++)
                            {
                                try
                                {
                                    Color pixel = sourceBitmap.GetPixel(x0 + ro, y0 + col);

                                    pixels[ro, col, 0] = pixel.R;
                                    pixels[ro, col, 1] = pixel.G;
                                    pixels[ro, col, 2] = pixel.B;
                                    pixels[ro, col, 3] = 255;
                                }
                                catch (ArgumentOutOfRangeException)
                                {
                                    pixels[ro, col, 0] = 0;
                                    pixels[ro, col, 1] = 0;
                                    pixels[ro, col, 2] = 0;
                                    pixels[ro, col, 3] = 0;
                                }
                            }
                        }

                        for (int col = 0; col < 2; col++)
                        {
                            if (pixels[1, col, 3] != 0)
                            {
                                // If one neighbour is transparent, the other's colour is copied
                                // rather than blended, which avoids dark fringes. Alpha is always
                                // blended by weight.
                                if (pixels[0, col, 3] == 0)
                                {
                                    for (int c2 = 0; c2 < 3; c2++)
                                    {
                                        pixels[0, col, c2] = pixels[1, col, c2];
                                    }
                                }
                                else
                                {
                                    for (int c2 = 0; c2 < 3; c2++)
                                    {
                                        pixels[0, col, c2] = (pixels[0, col, c2] * ax1) + (pixels[1, col, c2] * ax);
                                    }
                                }
                            }
                            // The column pair is blended across x by ax, then the two results are
                            // blended down y by ay below.
                            pixels[0, col, 3] = (pixels[0, col, 3] * ax1) + (pixels[1, col, 3] * ax);
                        }

                        if (pixels[0, 1, 3] != 0)
                        {
                            if (pixels[0, 0, 3] == 0)
                            {
                                for (int c2 = 0; c2 < 3; c2++)
                                {
                                    pixels[0, 0, c2] = pixels[0, 1, c2];
                                }
                            }
                            else
                            {
                                for (int c2 = 0; c2 < 3; c2++)
                                {
                                    pixels[0, 0, c2] = (pixels[0, 0, c2] * ay1) + (pixels[0, 1, c2] * ay);
                                }
                            }
                        }
                        pixels[0, 0, 3] = (pixels[0, 0, 3] * ay1) + (pixels[0, 1, 3] * ay);

                        distorted.SetPixel(x, y, Color.FromArgb(
                            (int)pixels[0, 0, 3],
                            (int)pixels[0, 0, 0],
                            (int)pixels[0, 0, 1],
                            (int)pixels[0, 0, 2]));
                    }
                    else
                    {
                        distorted.SetPixel(x, y, Color.FromArgb(0, 0, 0, 0));
                    }
                }
            }

            return distorted;
        }

        /// <summary>
        /// Plain Euclidean distance.
        /// </summary>
        private static double GetDistance(PointF A, PointF B)
        {
            return Math.Sqrt(Math.Pow(A.X - B.X, 2) + Math.Pow(A.Y - B.Y, 2));
        }

        private static PointF? GetIntersection(KeyValuePair<PointF, float>[] pointAngularCoeff)
        {
            if (pointAngularCoeff.Length != 2)
            {
                throw new ArgumentException("Parameter must be of 2 items", "pointAngularCoeff");
            }

            PointF a = pointAngularCoeff[0].Key;
            PointF b = pointAngularCoeff[1].Key;
            float m = pointAngularCoeff[0].Value;
            float o = pointAngularCoeff[1].Value;

            // Identical anchor points return that point even when the slopes differ.
            if (a == b)
            {
                return a;
            }
            else if (m == o)
            {
                return null;
            }

            // Epsilon is a marker for "not yet solved". Vertical lines set x directly and skip the
            // general formula.
            float x = float.Epsilon;
            float y = float.Epsilon;

            //Fix vert lines
            if (float.IsInfinity(m))
            {
                x = a.X;
                y = (-b.X + a.X) * o + b.Y;
            }

            if (float.IsInfinity(o))
            {
                x = b.X;
                y = (-a.X + b.X) * m + a.Y;
            }

            if (x == float.Epsilon)
            {
                float n1 = a.Y - m * a.X;
                float n2 = b.Y - o * b.X;

                // Solves y = m·x + n for both lines. Example: m 1, n1 0 and o -1, n2 4 give x 2, y
                // 2.
                x = (n1 - n2) / (o - m);
                y = m * x + n1;
            }

            if (float.IsInfinity(x) || float.IsInfinity(y))
            {
                return null;
            }

            return new PointF(x, y);
        }

        /// <summary>
        /// Returns tan of the segment's direction angle, or an infinity for a vertical segment.
        /// </summary>
        private static float GetAngularCoefficient(PointF[] segment)
        {
            if (segment.Length != 2)
            {
                throw new ArgumentException("Parameter must be of 2 items", "segment");
            }

            PointF from = segment[0];
            PointF to = segment[1];

            double rads = GetAngularCoefficientRads(from, to);

            var val = rads % Math.PI;
            // This exact comparison works because GetAngularCoefficientRads returns the PI2
            // constant itself for vertical segments.
            if (val == PI2)
            {
                return float.PositiveInfinity;
            }
            else if (val == -PI2)
            {
                return float.NegativeInfinity;
            }

            float res = (float)Math.Tan(rads);
            return res;
        }

        /// <summary>
        /// The signed angle at vertex from the ray toward from to the ray toward to.
        /// </summary>
        private static double GetAngleRadians(PointF from, PointF vertex, PointF to)
        {
            return GetAngularCoefficientRads(vertex, to) -
                   GetAngularCoefficientRads(vertex, from);
        }

        private static double GetAngularCoefficientRads(PointF from, PointF to)
        {
            //Double checked, it's not signal inverted in Y.
            if (to.Y == from.Y)
            {
                // Horizontal and vertical segments return exact constants, which avoids dividing
                // by zero in Atan.
                return from.X <= to.X ? 0 : Math.PI;
            }
            else if (to.X == from.X)
            {
                return to.Y >= from.Y ? PI2 : -(PI2);
            }
            double angle = Math.Atan((to.Y - from.Y) / (to.X - from.X));
            // The branch tests the absolute to.X, not the difference, so the quadrant fix-up
            // depends on where the end point lies.
            if (to.X >= 0)
            {
                return angle;
            }
            else
            {
                return angle <= 0 ? angle - Math.PI : angle + PI2;
            }
        }

        #endregion
        #region Image Extended Class Methods

        /// <summary>
        /// Manipulates the rendering quality of a specific Graphics object.
        /// The rendering quality range is (1...100) and any other value will
        /// be interpreted as maximum quality.
        /// </summary>
        /// <param name="g">Graphics object whose rendering quality to be
        /// manipulated.</param>
        /// <param name="nQuality">Rendering quality (range is 1...100 and
        /// any other value will be interpreted as maximum quality).</param>
        public static void ApplyRenderQuality(Graphics g, int nQuality)
        {
            // Above 90 gives full quality, and each lower band of 10 trades some setting for
            // speed. A value of 0 or below falls to the fastest settings.
            if (nQuality > 90)
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 80)
            {
                g.InterpolationMode = InterpolationMode.Bicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 70)
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 60)
            {
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 50)
            {
                g.InterpolationMode = InterpolationMode.Bicubic;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 40)
            {
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 30)
            {
                g.InterpolationMode = InterpolationMode.Low;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
            }
            else if (nQuality > 20)
            {
                g.InterpolationMode = InterpolationMode.Low;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                g.CompositingQuality = CompositingQuality.HighSpeed;
            }
            else if (nQuality > 10)
            {
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.SmoothingMode = SmoothingMode.HighSpeed;
                g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                g.CompositingQuality = CompositingQuality.HighSpeed;
            }
            else
            {
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.SmoothingMode = SmoothingMode.None;
                g.PixelOffsetMode = PixelOffsetMode.None;
                g.CompositingQuality = CompositingQuality.HighSpeed;
            }
        }
        /// <summary>
        /// Creates an image with specified dimensions out of a different specified
        /// image.
        /// </summary>
        /// <param name="bmpSource">Source image.</param>
        /// <param name="sizeResult">Zie of result image.</param>
        /// <returns>Result image.</returns>
        public Bitmap CreateResizedBitmap(Bitmap bmpSource, Size sizeResult)
        {


            // The result has the default 32bpp ARGB format and is not disposed here, so the caller
            // owns it. The graphics object is left for the garbage collector.
            Bitmap bmpResult = new Bitmap(sizeResult.Width, sizeResult.Height);
            Graphics g = Graphics.FromImage(bmpResult);

            // A value of 50 is not above 50, so the 41–50 band applies: Bilinear interpolation
            // with HighSpeed smoothing.
            ApplyRenderQuality(g, 50);

            int nWidth = bmpSource.Width;
            int nHeight = bmpSource.Height;
            Rectangle rectSource = new Rectangle(0, 0, nWidth, nHeight);

            g.DrawImage(bmpSource, new Rectangle(0, 0, sizeResult.Width, sizeResult.Height), 0, 0, nWidth, nHeight, GraphicsUnit.Pixel);

            return bmpResult;
        }
        #endregion

        #region Banded Brush
        //ref: http://stackoverflow.com/questions/9144292/how-to-implement-the-linear-gradient-in-the-old-php-way to implement the linear gradient.
        public static Brush BandedBrush(Color c1, Color c2, int height, float percent1, float hardness)
        {
           // The factor is 0 (all c1) up to percent1, ramps to 1 over hardness, then stays at c2.
           // Example: percent1 0.4 and hardness 0.1 give a hard change from 40% to 50%. Positions
           // must increase and percent1 + hardness must stay within 1.
           Blend blend = new Blend(4){Factors = new[]{0.0f, 0.0f, 1.0f, 1.0f}, Positions = new []{0.0f, percent1, percent1+hardness, 1f}};
           // At 90 degrees the gradient runs top to bottom across a height-sized square, and the
           // brush repeats beyond it.
           return new LinearGradientBrush(new Rectangle(0, 0, height, height), c1, c2, 90f, true){Blend = blend};
        }
        #endregion
    }
}
