using Assets.Source.InputControl.Base;

namespace Assets.Source.Vehicles.Modules
{
    /// <summary> A part of the car's "brain", prepared once and then updated
    /// every frame with the current controls.
    /// </summary>
    public interface IModule
    {
        void initializeModule();

        void updateModule(Controls controls);
    }
}
