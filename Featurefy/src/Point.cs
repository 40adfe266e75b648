namespace Sketch
{
    /// <summary>
    /// One point of a pen stroke.
    /// </summary>
    public class Point
    {
        public Point(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; }

        public float Y { get; }
    }
}
