namespace Assets.Source.Vehicles.Components
{
    /// <summary> Slip events of the left and right wheels. The bool tells whether
    /// the slip is on, so one handler can serve begin and end.
    /// </summary>
    public class SkidMarks
    {
        public static event onSlip onSlipLeftBegin;
        public static event onSlip onSlipLeftEnd;

        public static event onSlip onSlipRightBegin;
        public static event onSlip onSlipRightEnd;
    }
}
