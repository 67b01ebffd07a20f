namespace Assets.Source.Vehicles.TrafficCars
{
    //- DELEGATES

    public delegate void onTrafficCar();
}
