namespace torsalin
{
    /// <summary>
    /// Pairs a unit of measure with its display text
    /// </summary>
    public class UnitMap
    {
        public string Display { get; set; }

        public unitofmeasure Value { get; set; }

        public UnitMap(string display, unitofmeasure value)
        {
            Display = display;
            Value = value;
        }
    }
}
