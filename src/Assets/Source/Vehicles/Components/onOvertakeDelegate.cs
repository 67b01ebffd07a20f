namespace Assets.Source.Vehicles.Components
{
    //- DELEGATES

    public delegate void onOvertake();
}
