/*
 * Tints the sibling UIWidget with TrueColor or FalseColor according to a bound boolean.
 */
using UnityEngine;

public class NguiBooleanColorBinding : NguiBooleanBinding 
{
	private UIWidget _widget;
	
	public Color TrueColor = Color.white;
	public Color FalseColor = Color.black;
	
	public override void Awake()
	{
		base.Awake();
		
		_widget = this.GetComponent<UIWidget>();
	}
	
    protected override void ApplyNewValue(bool newValue)
    {
       _widget.color = newValue ? TrueColor : FalseColor;
    }
}
