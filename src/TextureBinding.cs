/*
 * Binds a string property at Path to a texture slot of the renderer's material: on change, the map
 * entry whose id equals the string supplies the texture set under TexturePropertyName. Bind
 * subscribes to the single property and Unbind unsubscribes it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EZData;

[Serializable]
public class TextureBinding : NguiBinding
{
	public string TexturePropertyName = "_MainTex";
	
	public List<TextureBindingUnit> map = new List<TextureBindingUnit>();
	
	private Property<string> _textureName;
	
	private Material _material;
	
	public override void Awake()
	{
		base.Awake();
		
		// sharedMaterial is the material asset itself, so a swapped texture shows on every
		// renderer that uses it.
		_material = this.gameObject.renderer.sharedMaterial;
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

        _textureName = context.FindProperty<string>(Path, this);

        if (_textureName != null)
        {
            _textureName.OnChange += OnChange;
        }
    }

    protected override void OnChange()
    {
        base.OnChange();

        // An id with no entry leaves the current texture; with duplicates every match is applied,
        // so the last wins.
        foreach(TextureBindingUnit unit in map)
        {
            if (unit.id == _textureName.GetValue())
            {
				_material.SetTexture(TexturePropertyName, unit.texture);
            }
        }
    }
}

[Serializable]
public class TextureBindingUnit
{
    public string id;
    public Texture texture;
}
