/*
 * Each time this component is enabled, it creates a text widget under the main car labels panel,
 * aligned to target. It destroys that widget when disabled. OnWidgetSpawned or OnWidgetDestroyed
 * is raised after each step. Text set earlier is stored and applied when the widget is made.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class Widget3dSpawner : MonoBehaviour
{
    public Action OnWidgetSpawned;
    public Action OnWidgetDestroyed;
	
	public Transform target;
	public AlignToWorldObject prototype;
	public GameObject widgetGameObj;
	private AlignToWorldObject widget;
    private Transform panel;
    private string textToSet = string.Empty;
    
    
    public string Text {
        get { return textToSet; }
        set {
			textToSet = value;
			// With no widget yet, the value is only kept until the next OnEnable.
			if (widgetGameObj != null)
			{
				var label = widgetGameObj.GetComponent<Text>();
				if (label != null)
				{
					label.text = textToSet;
				}
			}
        }
    }

    private void OnEnable()
    {
        panel = Main.instance.carLabelsPanel;
		widget = Instantiate(prototype) as AlignToWorldObject;
        widget.transform.SetParent(panel, false);
		widgetGameObj = widget.gameObject;
		widget.Target = target;
		var label = widget.GetComponent<Text>();
		label.text = textToSet;
        
        ActionsUtil.TryCall(OnWidgetSpawned);			
    }
	
	private void OnDisable()
	{
		if (widget != null && widget.gameObject != null)
		{
			Destroy(widget.gameObject);
		}
        
        // Raised on every disable, whether or not a widget was destroyed.
        ActionsUtil.TryCall(OnWidgetDestroyed);
	}
}
