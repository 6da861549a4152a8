/*
 * Makes tappable 3D buttons and keeps a static list of the live ones. CreateIconButton builds a
 * root object with optional backing and icon children and a box collider, then InitButton stores
 * the action and listener, picks up the collider and registers the button. ProcessInput reads the
 * shared InputState each time it is called. A bound key, or a press that began on this button and
 * is released on it without dragging, runs ProcessAction, which notifies the listener and plays
 * the sound. InputState is then reset so the same press cannot fire again, and Block swaps the
 * icon material and stops input.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Button with sound that runs its action on a tap released on itself or on a bound key, unless
/// blocked or inactive.
/// </summary>
public class Button3D : MonoBehaviour, IInput
{
    public static Vector3 BUTTON_SCALE = Vector3.one;
    public static Vector3 ICON_SCALE = 0.67f * Vector3.one;

    private int _sound;
    private bool _block;

    /// <summary>
    /// Shared registry of initialized buttons; AddButton skips duplicates, so calling InitButton
    /// twice still leaves a single entry.
    /// </summary>
    private static List<Button3D> _buttons = new List<Button3D>();

    public static List<Button3D> Buttons { get { return _buttons; } }

    public static void AddButton(Button3D button)
    {
        if (!Buttons.Contains(button)) Buttons.Add(button);
    }

    public static void RemoveButton(Button3D button)
    {
        if (Buttons.Contains(button)) Buttons.Remove(button);
    }

    public int Param { get; set; }
    public GameObject BackObject { get; set; }
    public GameObject IconObject { get; set; }
    public Collider ButtonCollider { get; set; }
    public Action Action { get; set; }

    private IAction actionListener;
    private KeyCode keyTrigger = KeyCode.None;

    public bool Block
    {
        get { return _block; }
        set
        {
            _block = value;
            if (iconRenderer != null)
            {
                // Index 1 of ButtonMaterials marks a blocked icon and index 0 a normal one; a
                // button without an icon renderer only changes the flag.
                iconRenderer.material = GemMaterial.Instance.ButtonMaterials[_block ? 1 : 0];
            }
        }
    }

    public BoxCollider BoxCollider { get { return ButtonCollider as BoxCollider; } }
    private MeshRenderer iconRenderer;

    public static Button3D CreateIconButton(string icon, string back, IAction actionListener, Action action)
    {
        Button3D button = ToolkitUtils.CreateScriptedObject<Button3D>(null, "Button3D");

        GameObject g;

        // Backing
        if (back != null)
        {
            g = ToolkitUtils.InstantiateResource(back);
            g.transform.parent = button.transform;
            g.transform.localPosition = Vector3.zero;
            g.transform.localScale = Vector3.one;
            button.BackObject = g;
        }

        // Icon
        if (icon != null)
        {
            g = ToolkitUtils.InstantiateResource(icon);
            g.transform.parent = button.transform;
            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            g.transform.localScale = Vector3.one;
            button.IconObject = g;
            button.iconRenderer = g.GetComponentInChildren<MeshRenderer>(true);
        }

        // The collider must be added before InitButton, which fetches it with GetComponent. It
        // also has to sit on the root object, because ProcessInput compares the released hit
        // against this gameObject.
        BoxCollider c = button.gameObject.AddComponent<BoxCollider>();
        c.size = new Vector3(1.25f, 1.25f, 0.3f);
        c.center = Vector3.zero;
        button.InitButton(action, actionListener);

        return button;
    }

    public void InitButton(Action action, IAction listener)
    {
        this.Action = action;
        this.actionListener = listener;
        this.ButtonCollider = GetComponent<Collider>();

        AddButton(this);
    }

    public void DestroyButton()
    {
        RemoveButton(this);
    }

    public void ProcessAction()
    {
        if (actionListener != null) actionListener.UpdateAction(this);
        Sounds.PlaySound(Sound);
    }

    public void SetKeyTrigger(KeyCode keyTrigger)
    {
        this.keyTrigger = keyTrigger;
    }

    public void ProcessInput()
    {
        if (!this.gameObject.activeInHierarchy || _block) return;

        // Key down, process immediately
        if (Input.GetKeyDown(keyTrigger))
        {
            ProcessAction();
            InputState.ResetState();
        }
        else
        {
            // When the alternate press state reads -2, a pressed button whose held ray now hits
            // another object loses the selection, so a later release back on it does not fire.
            if (InputState.selectedButton == this &&
                InputState.altPress == -2 &&
                InputState.pressingHit.transform != null &&
                InputState.pressingHit.transform.gameObject != gameObject)
            {
                InputState.ClearSelected();
                return;
            }

            // Fires only for the press that started on this button, ended over it, and never moved
            // more than DRAGGED_MAG in world units.
            if (InputState.selectedButton == this &&
                InputState.IsReleasedOn(gameObject) &&
                !InputState.dragged)
            {
                ProcessAction();
                InputState.ResetState();
            }
        }
    }

    public Sound Sound
    {
        get { return (Sound)_sound; }
        set { _sound = (int)value; }
    }
}
