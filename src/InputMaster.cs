/*
 * Reads the player's mobile controls each frame. Awake publishes this object as
 * InputMaster.instance. Start first builds the control panel chosen in SettingsDataContainer and
 * copies its button references into the public fields, then creates the matching BaseInput, which
 * reads those fields through instance. Update asks the input to refresh and stores the resulting
 * Controls in control for other code to read. The two Start steps must stay in this order, because
 * the input reads the buttons.
 */
using UnityEngine;
using Assets.Source.InputSystem.Components;
using Assets.Source.InputControl.Components;
using Assets.Source.InputControl.InputTypes;
using Assets.Source.InputControl.Base;

/// <summary>
/// Główna klasa odpowiedzialna za czytanie inputów z urządzenia mobilnego
/// </summary>
public class InputMaster : MonoBehaviour
{
    /// <summary>
    /// The last InputMaster to wake wins; other classes reach the buttons through it.
    /// </summary>
    public static InputMaster instance;

    [Header("Controls UI Parent")]
    public Transform controlsPanel;

    [Header("Input Buttons")]
    public UIButton steerLeftButton;
    public UIButton steerRightButton;
    public UIButton gasButton;
    public UIButton brakeButton;
    public UIButton hornButton;
    public UIButton nitroButton;

    /// <summary>
    /// Null until Start; Update relies on createInput having set it.
    /// </summary>
    public BaseInput input;
    public Controls control;

    private AccelerometerControls accelerometerControls;
    private ButtonsControls buttonsControls;

    public void Awake()
    {
        initializeInputMaster();
    }

    public void Start()
    {
        initializeButtons();
        createInput();
    }

    public void Update()
    {
        updateInput();
    }

    /// <summary>
    /// Inicjalizacja instancji statycznej
    /// </summary>
    private void initializeInputMaster()
    {
        instance = this;
    }

    /// <summary>
    /// Inicjalizacja i stworzenie podanego systemu sterowania
    /// </summary>
    private void initializeButtons()
    {
        if(controlsPanel == null)
        {
            Debug.LogError("Controls panel is null");
        }

        GameObject controlsContainer;
        Vector3 position = Vector3.zero;
        Quaternion rotation = Quaternion.identity;

        switch (Assets.Source.DataControl.SettingsData.SettingsDataContainer.instance.inputType)
        {
            case Assets.Source.DataControl.SettingsData.SettingsDataContainer.INPUT_TYPE.TILT:
                #region Accelerometer controllers
                controlsContainer = Assets.Source.DataControl.SettingsData.SettingsDataContainer.instance.accelerometerControls.gameObject;
                controlsContainer = Instantiate(controlsContainer, position, rotation);
                // Passing false keeps the copy's local position, rotation and scale, so it is laid
                // out relative to the panel instead of keeping its world placement.
                controlsContainer.transform.SetParent(controlsPanel, false);

                accelerometerControls = controlsContainer.GetComponent(typeof(BaseControlsContainer)) as AccelerometerControls;

                gasButton = accelerometerControls.gasButton;
                brakeButton = accelerometerControls.brakeButton;
                hornButton = accelerometerControls.hornButton;
                nitroButton = accelerometerControls.nitroButton;

                // Tilt mode has no steer buttons, so these fields are cleared rather than left
                // holding Inspector values.
                steerLeftButton = null;
                steerRightButton = null;
                #endregion
                break;
            case Assets.Source.DataControl.SettingsData.SettingsDataContainer.INPUT_TYPE.BUTTONS:
                #region Buttons controllers
                controlsContainer = Assets.Source.DataControl.SettingsData.SettingsDataContainer.instance.buttonsControls.gameObject;
                controlsContainer = Instantiate(controlsContainer, position, rotation);
                controlsContainer.transform.SetParent(controlsPanel, false);

                // Buttons mode fills all six button fields from the spawned container.
                buttonsControls = controlsContainer.GetComponent(typeof(BaseControlsContainer)) as ButtonsControls;

                steerLeftButton = buttonsControls.steerLeftButton;
                steerRightButton = buttonsControls.steerRightButton;
                gasButton = buttonsControls.gasButton;
                brakeButton = buttonsControls.brakeButton;
                hornButton = buttonsControls.hornButton;
                nitroButton = buttonsControls.nitroButton;
                #endregion
                break;
        }
    }

    /// <summary>
    /// Stwórz odpowiedni do wybranego system sterowania
    /// </summary>
    private void createInput()
    {
        // Uses the same setting as initializeButtons, so the input class matches the buttons just
        // spawned.
        switch (Assets.Source.DataControl.SettingsData.SettingsDataContainer.instance.inputType)
        {
            case Assets.Source.DataControl.SettingsData.SettingsDataContainer.INPUT_TYPE.TILT:
                input = new InputAccelerometer();
                break;
            case Assets.Source.DataControl.SettingsData.SettingsDataContainer.INPUT_TYPE.BUTTONS:
                input = new InputAllButtons();
                break;
        }
    }

    /// <summary>
    /// Aktualizuj systemy wejścia
    /// </summary>
    private void updateInput()
    {
        // Refresh first so that getInput returns this frame's values.
        input.updateInput();
        control = input.getInput();
    }
}
