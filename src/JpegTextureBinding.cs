/*
 * Binds a string property found at Path to a JpgTextures component: when the string changes, the
 * map entry whose id equals it supplies the TextAsset given to that component. Bind subscribes to
 * the property's change event and Unbind removes the handler and drops the reference.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EZData;

[Serializable]
public class JpegTextureBinding : NguiBinding
{
	/// <summary>
	/// Ids are compared by exact string equality; every match is assigned, so with duplicate ids
	/// the last entry in list order wins.
	/// </summary>
	public List<JpegTextureBindingUnit> map = new List<JpegTextureBindingUnit>();
	
	private Property<string> _textureName;
	
	private JpgTextures	_uiTexture;
	
	public override void Awake()
	{
		base.Awake();
		
		_uiTexture = this.gameObject.GetComponent<JpgTextures>();
	}

    protected override void Unbind()
    {
        base.Unbind();

        if (_textureName != null)
        {
            _textureName.OnChange -= OnChange;
            _textureName = null;
        }
    }

    protected override void Bind()
    {
        base.Bind();

        NguiDataContext context = GetContext(Path);
        if (context == null)
        {
            Debug.LogWarning("NguiTexture.UpdateBinding - context is null");
            return;
        }

        // When no property is found, no handler is attached and the texture never changes.
        _textureName = context.FindProperty<string>(Path, this);

        if (_textureName != null)
        {
            _textureName.OnChange += OnChange;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();

        // An id with no entry leaves the current image in place.
        foreach(JpegTextureBindingUnit unit in map)
        {
            if (unit.id == _textureName.GetValue())
            {
				_uiTexture.ImageTextAsset = unit.texture;
            }
        }
    }
}

[Serializable]
public class JpegTextureBindingUnit
{
    public string id;
    public TextAsset texture;
}
