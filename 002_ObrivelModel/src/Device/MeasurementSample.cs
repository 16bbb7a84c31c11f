namespace Obrivel.Model.Device
{
    /// <summary>
    /// One reading and its offset from the start of the measurement.
    /// </summary>
    public class MeasurementSample<TValue, TOffset>
    {
        public MeasurementSample(TValue value, TOffset offset)
        {
            Value = value;
            OffsetInMs = offset;
        }

        public TValue Value { get; private set; }

        public TOffset OffsetInMs { get; private set; }
    }
}
