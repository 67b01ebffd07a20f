namespace Assets.Source.UI.Master
{
    //- DELEGATES

    public delegate void onStart();
}
