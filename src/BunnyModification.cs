/*
 * Keeps one persistent bunny look and writes it into BunnyShader materials. The look is a main
 * colour plus gender and body-decal textures loaded from Resources. The Change methods only store
 * values, and SetBunnyAppearence must run afterwards to apply them to the Player-tagged object.
 * SetBunnyAppearenceFor loads and applies a look to any given transform without touching the
 * stored state.
 */
using UnityEngine;

public class BunnyModification : MonoBehaviour {
	
	private string genderLoadPath = "BunnyGender/";
	private string bodyDecalLoadPath = "BunnySkins/";
	
	public Texture2D currentBodyDecal;
	public Texture2D currentGender;
	public Color currentMainColor;

	private static BunnyModification instance;
		
	public static BunnyModification Instance
	{
		get
		{
			if( instance == null )
			{
				// Created on first access as a new GameObject and kept across scene loads, so the
				// stored look survives level changes.
				instance = new GameObject("Bunny Modification").AddComponent<BunnyModification>();
				
				DontDestroyOnLoad(instance);
			}
			
			return instance;
		}
	}
	
	public void ChangeBodyDecal( BunnyBodyDecals p_BodyDecal )
	{
		// The path is the folder plus the enum member's name; Resources.Load gives null when
		// nothing is there, which leaves the decal null.
		currentBodyDecal = Resources.Load( bodyDecalLoadPath + p_BodyDecal.ToString() ) as Texture2D;
	}
	
	public void ChangeMainColor( Color p_Color )
	{
		currentMainColor = p_Color;
	}
	
	public void ChangeGender( BunnyGender p_BunnyGender )
	{
		currentGender = Resources.Load( genderLoadPath + p_BunnyGender.ToString() ) as Texture2D;
	}

	
	public void SetBunnyAppearence()
	{
		// With no Player-tagged object nothing is applied, and the stored values stay for a later
		// call.
		if( GameObject.FindWithTag("Player") == null ) return;
		
		Transform bunnyT = GameObject.FindWithTag("Player").transform;
		
		Renderer[] meshRenderers = bunnyT.GetComponentsInChildren<Renderer>();
		
		foreach( Renderer meshRend in meshRenderers )
		{
			// Only materials whose shader is named exactly BunnyShader get the colour and the
			// second and third textures; all others are left alone.
			if( meshRend.material.shader.name == "BunnyShader" )
			{
				meshRend.material.color = currentMainColor;
				meshRend.material.SetTexture( "_SecondTex", currentGender  );
				meshRend.material.SetTexture( "_ThirdTex", currentBodyDecal  );
			}
		}
	}

	public void SetBunnyAppearenceFor(Transform p_BunnyObject, BunnyColor? p_BunnyColor, Color? p_Color, BunnyGender p_BunnyGender, BunnyBodyDecals p_BodyDecal)
	{
		Texture2D _gender = Resources.Load( genderLoadPath + p_BunnyGender.ToString() ) as Texture2D;
		Texture2D _decal = Resources.Load( bodyDecalLoadPath + p_BodyDecal.ToString() ) as Texture2D;

		// A palette colour takes precedence over p_Color; if both are null, reading p_Color.Value
		// throws InvalidOperationException.
		Color _color = p_BunnyColor.HasValue ?  GetBunnyColor (p_BunnyColor.Value) : p_Color.Value;
		
		Renderer[] meshRenderers = p_BunnyObject.GetComponentsInChildren<Renderer>();
		
		foreach( Renderer meshRend in meshRenderers )
		{
			if( meshRend.material.shader.name == "BunnyShader" )
			{
				meshRend.material.color = _color; //Assume if they call this we need to override something.
				meshRend.material.SetTexture( "_SecondTex", _gender  );
				meshRend.material.SetTexture( "_ThirdTex", _decal  );
			}
		}
	}
	
	public Color GetBunnyColor(BunnyColor p_ColorID)
	{
		// Values without a case keep this white default.
		Color _color = Color.white;

		switch( p_ColorID )
		{
		case BunnyColor.White:
			_color = Color.white;
			break;
		case BunnyColor.Yellow:
			_color = new Color(1.0f, 0.8f, 0);
			break;
		case BunnyColor.Blue:
			_color = new Color(0.33f, 0.866f, 0.996f);
			break;
		case BunnyColor.Pink:
			_color = new Color(1.0f, 0.4f, 0.6f);
			break;
		case BunnyColor.Green:
			_color = new Color(0.521f, 0.854f, 0.00117f);
			break;
		case BunnyColor.Black:
			_color = new Color(0.2f, 0.2f, 0.2f);
			break;
		}

		return _color;
	}
}
