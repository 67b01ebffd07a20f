namespace Assets.Source.Vehicles.Base
{
    //- DELEGATES

    public delegate void onPlayer(object val);
}
