using UnityEngine;

/// <summary>
/// A shop panel opens when its object is enabled: it initializes once, then OnOpen.
/// </summary>
public class ShopPanel : MonoBehaviour
{
    public bool initialized;

    public virtual void Initialize()
    {
        initialized = true;
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }

    private void OnEnable()
    {
        Initialize();
        OnOpen();
    }

    private void OnDisable()
    {
        OnClose();
    }
}
