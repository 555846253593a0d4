/*
 * Keeps the car body's shared material cached for subclasses to work on. It refreshes the cache
 * when the constructor reports a loaded body or the car data reports a model change.
 */
using UnityEngine;

public class BaseVisualCustomization : MonoBehaviour 
{
    public CarModeSwitcher    carMode;
    public CarConstructor   constructor;
    public CarData carData;

    protected Material bodyMaterial;
    public Material textMaterial;

    private void Awake()
    {
        constructor.OnCarBodyLoaded += UpdateView;
        carData.OnChangeModel += UpdateView;
    }
    /// <summary>
    /// Unsubscribing stops the constructor and car data from calling back into a destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        constructor.OnCarBodyLoaded -= UpdateView;
        carData.OnChangeModel -= UpdateView;
    }
    protected virtual void UpdateView()
    {
        bodyMaterial = constructor.GetCurrentMainSharedMaterial();
    }
}
