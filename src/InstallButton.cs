/*
 * A shop button tied to either a tuning part or a car model, paying with one money type. Clicks go
 * to btnDispatcher.OnShopBtnClick through UIEventListener. Enable toggles its collider and the
 * colors of the EnableManagedItem parts under it, while Activate shows or hides the whole object.
 */
using UnityEngine;
using System.Collections.Generic;

public class InstallButton : MonoBehaviour 
{
    public MONEY_TYPE btnMoneyType;
    S.TuningCat partID = (S.TuningCat)221;
    S.CarModel carID;

    public UILabel label;

    public BaseBuyPanel btnDispatcher;

    List<GameObject> childrens;
    List<EnableManagedItem> managedItems;

    bool isActive = true;

    void Awake() 
	{
		managedItems = new List<EnableManagedItem>();
        childrens = new List<GameObject>();

        // GetComponentsInChildren includes this object itself, so its own EnableManagedItem, if
        // any, is managed too.
        Transform[] tr = GetComponentsInChildren<Transform>();
        foreach( Transform t in tr )
        {
            childrens.Add( t.gameObject );

            EnableManagedItem item = t.gameObject.GetComponent<EnableManagedItem>();

            if( item != null )
            {
                managedItems.Add( item );
            }
        }
	}

	void Start()
	{
        UIEventListener.Get( gameObject ).onClick += btnDispatcher.OnShopBtnClick;
	}
    
    public S.TuningCat GetPartID()
    {
    	return partID;
    }

    public void SetCaption( string caption )
    {
        // The caption is skipped while the object is inactive, so a hidden button keeps its old
        // text.
        if( gameObject.activeSelf )
            label.text = Localization.instance.Get( caption );
    }

    /// <summary>
    /// The two SetID overloads exclude each other: setting a part resets the car to NONE, and
    /// setting a car puts the part back to its initial value.
    /// </summary>
    public void SetID( S.TuningCat newId )
    {
    	carID = S.CarModel.NONE;
        partID = newId;
    }

    public S.CarModel GetCarID()
    {
    	return carID;
    }

    public void SetID( S.CarModel newId )
    {
    	partID = (S.TuningCat)221;
        carID = newId;
    }

    public void Enable( bool isEnable )
    {
        // A disabled button stays shown; only enabling shows a hidden one.
        if( isEnable )
        {
            Activate(true);
        }

        GetComponent<Collider>().enabled = isEnable;

        foreach( EnableManagedItem item in managedItems )
        {
            item.Enable( isEnable );
        }
    }

    public void Activate( bool isOn )
    {
        // isActive tracks only Activate calls; Hide and Show change the object without updating
        // it.
        if( isOn == isActive )
        {
            return;
        }

        isActive = isOn;
        gameObject.SetActive( isOn );
    }

    public void Hide()
    {
        gameObject.SetActive( false );
    }

    public void Show()
    {
        gameObject.SetActive( true );
    }

    public void SetKey( string key )
    {
        GetComponentInChildren< UILocalize >().key = key;
        GetComponentInChildren< UILabel >().text = Localization.instance.Get( key );
    }

    void OnSelfBtnClick( GameObject go )
	{
		if( gameObject == go )
		{
			// OnBuyBtnClick goes to this object and its parents with the button as argument, and
			// no error is raised if none answers.
			SendMessageUpwards("OnBuyBtnClick", this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
