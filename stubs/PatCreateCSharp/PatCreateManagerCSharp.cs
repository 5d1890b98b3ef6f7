/*
 * Stand-in for the platform's algorithm engine, reached through the static Instance. It builds,
 * saves and reloads 3D images and cuts height profiles from them. Pattern training is the native
 * engine's work and is reported as unavailable with -1, the code the callers use for a missing
 * engine.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using Apps.Data;

namespace PatCreateCSharp
{
    public class PatCreateManagerCSharp
    {
        private const int Unavailable = -1;

        public static PatCreateManagerCSharp Instance { get; } = new PatCreateManagerCSharp();

        /// <summary>
        /// The stand-in trains no patterns, so its algorithm version is 0.
        /// </summary>
        public int GetPatAlgorithmVersionE(int type)
        {
            return 0;
        }

        public int CreateDipolePatE(object patData)
        {
            return Unavailable;
        }

        public int CreateDipolePyramid(object patData)
        {
            return Unavailable;
        }

        /// <summary>
        /// Range values are 16-bit little endian when the buffer holds two bytes a pixel, else 8-bit;
        /// the depth image stretches them from their minimum to their maximum over 0 to 255.
        /// </summary>
        public Image3D Create3DImage(double xOffset, double yOffset, double zOffset, double xScale, double yScale, double zScale,
            int width, int height, byte[] rangeData, byte[] intensityData)
        {
            int[] raw = RangeValues(rangeData, width * height);
            int min = raw.Length > 0 ? raw.Min() : 0;
            int max = raw.Length > 0 ? raw.Max() : 0;
            byte[] depth = raw.Select(v => (byte)(max == min ? 0 : (v - min) * 255 / (max - min))).ToArray();
            return new Image3D
            {
                DepthImage = new Image2D(width, height, depth),
                IntensityImage = new Image2D(width, height, intensityData),
                Offset3D = new Point3D(xOffset, yOffset, zOffset),
                Scale3D = new Point3D(xScale, yScale, zScale),
                RangeData = rangeData
            };
        }

        /// <summary>
        /// Reads a file written from Convert3DImage2Bytes; an unreadable file gives an empty image,
        /// which the callers take as a failed load.
        /// </summary>
        public Image3D Create3DImage(string path)
        {
            try
            {
                return Create3DImage(File.ReadAllBytes(path));
            }
            catch (Exception)
            {
                return new Image3D();
            }
        }

        public Image3D Create3DImage(byte[] bytes)
        {
            using (BinaryReader reader = new BinaryReader(new MemoryStream(bytes)))
            {
                double[] v = Enumerable.Range(0, 6).Select(i => reader.ReadDouble()).ToArray();
                int width = reader.ReadInt32();
                int height = reader.ReadInt32();
                byte[] range = reader.ReadBytes(reader.ReadInt32());
                byte[] intensity = reader.ReadBytes(reader.ReadInt32());
                return Create3DImage(v[0], v[1], v[2], v[3], v[4], v[5], width, height, range, intensity);
            }
        }

        /// <summary>
        /// Layout: offsets and scales (x, y, z) as doubles, width, height, then the range and the
        /// intensity bytes, each after its length.
        /// </summary>
        public byte[] Convert3DImage2Bytes(Image3D image)
        {
            using (MemoryStream stream = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                foreach (double v in new[] { image.Offset3D.X, image.Offset3D.Y, image.Offset3D.Z, image.Scale3D.X, image.Scale3D.Y, image.Scale3D.Z })
                {
                    writer.Write(v);
                }
                writer.Write(image.DepthImage.Width);
                writer.Write(image.DepthImage.Height);
                writer.Write(image.RangeData.Length);
                writer.Write(image.RangeData);
                byte[] intensity = image.IntensityImage.GetImageData().stDataChannel[0].arrDataBytes;
                writer.Write(intensity.Length);
                writer.Write(intensity);
                writer.Flush();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Height profile over rows startRow to endRow: ProfilePoints holds (column, mean real
        /// height) and the image draws them as a 256-row Gray8 curve from lowest to highest.
        /// </summary>
        public int CRange2ProfilePatternRun(Image3D image, int startRow, int endRow, int type, out ImageData profileImage)
        {
            int width = image.DepthImage.Width;
            int first = Math.Max(startRow, 0);
            int last = Math.Min(endRow, image.DepthImage.Height - 1);
            int[] raw = RangeValues(image.RangeData, width * image.DepthImage.Height);
            System.Windows.Point[] points = Enumerable.Range(0, width).Select(x => new System.Windows.Point(x,
                Enumerable.Range(first, last - first + 1).Average(y => raw[y * width + x]) * image.Scale3D.Z + image.Offset3D.Z)).ToArray();
            double min = points.Min(p => p.Y);
            double max = points.Max(p => p.Y);
            byte[] buffer = new byte[width * 256];
            foreach (System.Windows.Point p in points)
            {
                buffer[(255 - (int)(max == min ? 0 : (p.Y - min) * 255 / (max - min))) * width + (int)p.X] = 255;
            }
            profileImage = new ImageData { Width = width, Height = 256, ImageBuffer = buffer, PixelFormat = PixelFormats.Gray8, ProfilePoints = points };
            return 0;
        }

        private static int[] RangeValues(byte[] rangeData, int count)
        {
            bool wide = count > 0 && rangeData.Length >= count * 2;
            return Enumerable.Range(0, count).Select(i => wide ? BitConverter.ToUInt16(rangeData, i * 2) : (int)rangeData[i]).ToArray();
        }
    }
}
