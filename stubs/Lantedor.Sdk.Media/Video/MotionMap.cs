// Stub (maker's library): internal media SDK motion map: one bit a macro block (Width x Height blocks, row by row),
// each block MacroBlockWidth x MacroBlockHeight pixels.
using System;
using System.Collections;
using System.Windows;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionMap
    {
        const byte DefaultMacroBlockSize = 16;

        public MotionMap() : this(0, 0, new BitArray(0))
        {
        }

        public MotionMap(int width, int height, BitArray values)
            : this(width, height, DefaultMacroBlockSize, DefaultMacroBlockSize, MotionDetectionError.None, values)
        {
        }

        public MotionMap(int width, int height, byte macroBlockWidth, byte macroBlockHeight, MotionDetectionError error, BitArray values)
        {
            if (values == null) throw new ArgumentNullException("values");
            if (values.Length != width * height) throw new ArgumentException("The map needs one value a block.", "values");
            Width = width;
            Height = height;
            MacroBlockWidth = macroBlockWidth;
            MacroBlockHeight = macroBlockHeight;
            Error = error;
            Values = values;
        }

        public MotionDetectionError Error { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public byte MacroBlockHeight { get; set; }
        public byte MacroBlockWidth { get; set; }
        public BitArray Values { get; private set; }
        public int TotalBlockCount { get { return Width * Height; } }

        public int TotalMotionBlockCount
        {
            get
            {
                int count = 0;
                foreach (bool bit in Values) if (bit) count++;
                return count;
            }
        }

        public bool IsMotion(int x, int y)
        {
            return Values[Index(x, y)];
        }

        public void SetMotion(int index, bool isMotionOn)
        {
            Values[index] = isMotionOn;
        }

        public void SetMotion(int x, int y, bool isMotionOn)
        {
            Values[Index(x, y)] = isMotionOn;
        }

        /// <summary>A motion vector at block (x, y): the block has motion when the vector is not null.</summary>
        public void AddVector(int x, int y, float vx, float vy)
        {
            if (vx != 0 || vy != 0) SetMotion(x, y, true);
        }

        public void SetAll(bool bit)
        {
            Values.SetAll(bit);
        }

        public void Reset()
        {
            Values.SetAll(false);
            Error = MotionDetectionError.None;
        }

        /// <summary>New dimensions, with every block cleared.</summary>
        public void SetMapDimensions(int width, int height)
        {
            Width = width;
            Height = height;
            Values = new BitArray(width * height);
        }

        /// <summary>Turns the map upside down (the first row becomes the last).</summary>
        public void Flip()
        {
            var flipped = new BitArray(Values.Length);
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    flipped[(Height - 1 - y) * Width + x] = Values[y * Width + x];
            Values = flipped;
        }

        /// <summary>The smallest rectangle, in pixels, holding every block with motion; Rect.Empty without motion.</summary>
        public void GetRectangle(out Rect rect)
        {
            int left = int.MaxValue, top = int.MaxValue, right = -1, bottom = -1;
            for (int y = 0; y < Height; y++)
                for (int x = 0; x < Width; x++)
                    if (Values[y * Width + x])
                    {
                        left = Math.Min(left, x); right = Math.Max(right, x);
                        top = Math.Min(top, y); bottom = Math.Max(bottom, y);
                    }
            rect = right < 0 ? Rect.Empty
                : new Rect(left * MacroBlockWidth, top * MacroBlockHeight, (right - left + 1) * MacroBlockWidth, (bottom - top + 1) * MacroBlockHeight);
        }

        int Index(int x, int y)
        {
            if (x < 0 || x >= Width || y < 0 || y >= Height) throw new ArgumentOutOfRangeException(x < 0 || x >= Width ? "x" : "y");
            return y * Width + x;
        }
    }
}
