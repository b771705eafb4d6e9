/*
 * Defines three integer geometry value types: a point, a size, and a rectangle made of a point and
 * a size. Each compares by value through == and !=, and Equals accepts only a boxed value of the
 * same type before deferring to ==. A point can also be unpacked from one 32-bit word holding both
 * coordinates. Because these are structs, assignment copies them, so calling Offset or a setter on
 * a copy leaves the original unchanged.
 */
using System;

namespace ValdeTra.Mpp
{
    public struct MPPPoint
    {
        //this is only a representation of the original QPoint class
        private int x;
        private int y;

        /// <summary>
        /// Origin point; IsEmpty is true for it and for any point whose X and Y are both 0.
        /// </summary>
        public static MPPPoint zero = new MPPPoint(0, 0);

        public static Boolean operator ==(MPPPoint left, MPPPoint right)
        {
            return left.X == right.X && left.Y == right.Y;
        }

        public static Boolean operator !=(MPPPoint left, MPPPoint right)
        {
            return left.X != right.X || (left.Y != right.Y);
        }


        public MPPPoint(int dw)
        {
            // The high 16 bits become y through an arithmetic shift, so y keeps its sign. The low
            // 16 bits become x unsigned. Example: 0x00030005 gives x 5, y 3, and 0xFFFF0001 gives
            // x 1, y -1.
            y = dw >> 16;
            x = (int)((uint)(dw << 16) >> 16);
        }

        public MPPPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X
        {
            get
            {
                return x;
            }
            set
            {
                this.x = value;
            }
        }

        public int Y
        {
            get
            {
                return y;
            }
            set
            {
                this.y = value;
            }
        }

        /// <summary>
        /// Any object that is not a boxed MPPPoint, including null, compares unequal.
        /// </summary>
        override public Boolean Equals(Object obj)
        {
            if (!(obj is MPPPoint)) return false;
            return this == (MPPPoint)obj;
        }

        /// <summary>
        /// Moves this point in place by the given deltas.
        /// </summary>
        public void Offset(int dx, int dy)
        {
            x += dx; y += dy;
        }

        public void Offset(MPPPoint p)
        {
            Offset(p.X, p.Y);
        }
        public Boolean IsEmpty
        {
            get
            {
                return x == 0 && y == 0;
            }
        }
    }

    public struct MPPSize
    {
        public int Width;
        public int Height;

        public MPPSize(int widht, int height)
        {
            Width = widht;
            Height = height;
        }

        /// <summary>
        /// Casting truncates toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
        /// </summary>
        public MPPSize(Double widht, Double height)
        {
            Width = (int)widht;
            Height = (int)height;
        }

        public static Boolean operator ==(MPPSize left, MPPSize right)
        {
            return left.Width == right.Width && left.Height == right.Height;
        }

        public static Boolean operator !=(MPPSize left, MPPSize right)
        {
            return !(left == right);
        }

        override public Boolean Equals(Object obj)
        {
            if (!(obj is MPPSize)) return false;
            return this == (MPPSize)obj;
        }
    }

    public struct MPPRect
    {
        public MPPPoint Location;
        public MPPSize Size;

        public MPPRect(MPPPoint location, MPPSize size)
        {
            Location = location;
            Size = size;
        }

        public MPPRect(int x, int y, int widht, int height)
        {
            Location = new MPPPoint(x, y);
            Size = new MPPSize(widht, height);
        }
        public int Left
        {
            get
            {
                return Location.X;
            }
            set
            {
                // Location is a field, not a property, so this assignment changes the rectangle's
                // own point rather than a copy.
                Location.X = value;
            }
        }
        public int Top
        {
            get
            {
                return Location.Y;
            }
            set
            {
                Location.Y = value;
            }
        }
        public int Width
        {
            get
            {
                return Size.Width;
            }
            set
            {
                Size.Width = value;
            }
        }
        public int Height
        {
            get
            {
                return Size.Height;
            }
            set
            {
                Size.Height = value;
            }
        }
        public int Right
        {
            get
            {
                // Example: Left 10 and Width 5 give Right 15.
                return Left + Width;
            }
        }
        public int Bottom
        {
            get
            {
                return Top + Height;
            }
        }

        public static Boolean operator ==(MPPRect left, MPPRect right)
        {
            // Rectangles are equal only when both the location and the size match.
            return left.Location == right.Location && left.Size == right.Size;
        }

        public static Boolean operator !=(MPPRect left, MPPRect right)
        {
            return !(left == right);
        }

        override public Boolean Equals(Object obj)
        {
            if (!(obj is MPPRect)) return false;
            return this == (MPPRect)obj;
        }
    }
}
