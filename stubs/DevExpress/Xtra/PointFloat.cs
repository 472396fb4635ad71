// Stand-in for DevExpress's report renderer: the location of a report control, in report units.
namespace DevExpress.Utils
{
    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public override string ToString() => $"{X}, {Y}";
    }
}
