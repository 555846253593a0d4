/*
 * Serves as the base for side-panel managers bound to one car. Init caches the car's
 * CarTuningManager and the main menu's ProgressPanelManager for subclasses. The show, hide and
 * reset hooks do nothing, and IsCanHide allows hiding, until a subclass overrides them.
 */
using UnityEngine;

public class BaseSideSelectManager : MonoBehaviour
{
    protected CarTuningManager car;
    protected ProgressPanelManager progressPanelMng;

    public virtual void Init(GameObject activeCar)
    {
        if (activeCar == null)
        {
            RacingLog.Log("Argument == null in BaseSideSelectManager Init");
        }

        car = activeCar.GetComponent<CarTuningManager>();
        if (car == null)
        {
            RacingLog.LogError("Can't find CarTuningManager in " + activeCar.name);
        }
        progressPanelMng = MainMenuManager.instance.GetComponent<ProgressPanelManager>();
    }

    /// <summary>
    /// Reinitialising simply repeats Init against the given car.
    /// </summary>
    public virtual void ReInit(GameObject activeCar)
    {
        Init(activeCar);
    }

    public virtual void Reset()
    {
    }

    public virtual void OnShow()
    {
    }

    public virtual void OnHide()
    {
    }

    public virtual bool IsCanHide()
    {
        return true;
    }
}
