using UnityEngine;

/// <summary>
/// A menu screen that the MenuHandler above it enters and leaves.
/// </summary>
public class MenuScreenBase : MonoBehaviour
{
    public Utils.Menus menuType;

    protected GameManager _gman;

    protected MenuHandler MenuHandlerScript
    {
        get { return GetComponentInParent<MenuHandler>(); }
    }

    protected virtual void Awake()
    {
        _gman = SingletonBase<GameManager>.Instance;
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
    }

    /// <summary>
    /// Called when the screen has just been activated.
    /// </summary>
    public virtual void WillEnterMenu()
    {
    }

    /// <summary>
    /// Called a frame later, when the screen has started.
    /// </summary>
    public virtual void DidEnterMenu()
    {
    }

    public virtual void TransitionToPreviousScreen()
    {
        MenuHandlerScript.TransitionToPreviousScreen();
    }
}
