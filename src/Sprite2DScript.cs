/// <summary>
/// Sprite drawn as a four-vertex quad on a MeshFilter and MeshRenderer, both added in Awake
/// together with a per-instance material. SetContentSize rebuilds the vertex positions from content
/// size and anchor point. UpdateTextureCoords rebuilds the UVs from the tile factor or explicit
/// coordinates plus the flip flags, and Update reruns it every frame. SetTransparent swaps between
/// two shaders found by name. The sizing helpers derive content size from the texture's aspect
/// ratio.
/// </summary>
[System.Serializable]
public class Sprite2DScript : GUIObjectScript
{
	[UnityEngine.HideInInspector]
	public UnityEngine.MeshFilter thisMeshFilter;
	[UnityEngine.HideInInspector]
	public UnityEngine.MeshRenderer thisMeshRenderer;
	/// <summary>
	/// Starts false, matching the TextureOnly shader chosen by CreateMaterial, so an initial
	/// SetTransparent(false) does nothing.
	/// </summary>
	private bool isTransparent;
	private bool flipX;
	private bool flipY;
	/// <summary>
	/// UV repeat factor, set to one in Awake. It is ignored while useTexCoord is true.
	/// </summary>
	private UnityEngine.Vector2 tile;
	private UnityEngine.Vector4 textCoord;
	/// <summary>
	/// Set by SetTexCoord and cleared by SetTile. It selects which UV source UpdateTextureCoords
	/// uses.
	/// </summary>
	private bool useTexCoord;
	
	public override void Awake()
	{
		base.Awake();
		this.tile = UnityEngine.Vector2.one;
		this.thisMeshFilter = this.gameObject.AddComponent(typeof(UnityEngine.MeshFilter)) as UnityEngine.MeshFilter;
		this.thisMeshRenderer = this.gameObject.AddComponent(typeof(UnityEngine.MeshRenderer)) as UnityEngine.MeshRenderer;
		this.thisMeshRenderer.castShadows = false;
		this.thisMeshRenderer.receiveShadows = false;
		UnityEngine.Mesh mesh = new UnityEngine.Mesh();
		// Initial 2x2 quad around the origin in the order lower-left, upper-left, upper-right,
		// lower-right. SetContentSize replaces these vertices, and the UVs use the same order.
		mesh.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(-1f, -1f, 0), new UnityEngine.Vector3(-1f, 1f, 0), new UnityEngine.Vector3(1f, 1f, 0), new UnityEngine.Vector3(1f, -1f, 0) };
		mesh.normals = new UnityEngine.Vector3[] { new UnityEngine.Vector3(0, 0, 1f), new UnityEngine.Vector3(0, 0, 1f), new UnityEngine.Vector3(0, 0, 1f), new UnityEngine.Vector3(0, 0, 1f) };
		mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
		mesh.RecalculateBounds();
		this.thisMeshFilter.mesh = mesh;
		// The mesh must be assigned before UpdateTextureCoords, which writes uv on
		// thisMeshFilter.mesh.
		this.UpdateTextureCoords();
		this.CreateMaterial();
		this.SetAnchorPoint(0.5f, 0.5f);
	}
	
	override public void SetObjectVisible(bool value)
	{
		base.SetObjectVisible(value);
		this.thisMeshRenderer.enabled = value;
	}
	
	virtual public void SetTransparent(bool value)
	{
		if (this.isTransparent != value)
		{
			this.isTransparent = value;
			System.String shaderName = null;
			if (this.isTransparent)
			{
				// Shader names are looked up at run time. If Shader.Find finds nothing, the
				// material keeps its shader, but isTransparent has still changed, so SetAlpha acts
				// on it.
				shaderName = "SimpleAlpha";
			}
			else
			{
				shaderName = "TextureOnly";
			}
			UnityEngine.Shader shader = UnityEngine.Shader.Find(shaderName);
			if ((bool)shader)
			{
				this.thisMeshRenderer.material.shader = shader;
			}
		}
	}
	
	virtual public void SetTexCoord(float left, float bottom, float right, float top)
	{
		this.useTexCoord = true;
		this.textCoord = new UnityEngine.Vector4(left, bottom, right, top);
		this.UpdateTextureCoords();
	}
	
	virtual public void UpdateTextureCoords()
	{
		float left = 0.0f;
		// Example: tile (2,3) makes the UVs span 0..2 by 0..3, which repeats the texture when its
		// wrap mode repeats.
		float right = 1f * this.tile.x;
		float top = 1f * this.tile.y;
		float bottom = 0.0f;
		if (this.useTexCoord)
		{
			left = this.textCoord.x;
			bottom = this.textCoord.y;
			right = this.textCoord.z;
			top = this.textCoord.w;
		}
		float swap = 0f;
		// Flipping swaps opposite edges. For example, coordinates (0.25,0,0.5,1) with flipX give
		// left 0.5 and right 0.25, which mirrors the region.
		if (this.flipX)
		{
			swap = left;
			left = right;
			right = swap;
		}
		if (this.flipY)
		{
			swap = top;
			top = bottom;
			bottom = swap;
		}
		// Each UV corner matches the vertex at the same index.
		this.thisMeshFilter.mesh.uv = new UnityEngine.Vector2[] { new UnityEngine.Vector2(left, bottom), new UnityEngine.Vector2(left, top), new UnityEngine.Vector2(right, top), new UnityEngine.Vector2(right, bottom) };
	}
	
	virtual public void SetFlipX(bool value)
	{
		if (this.flipX != value)
		{
			this.flipX = value;
			this.UpdateTextureCoords();
		}
	}
	
	virtual public void SetFlipY(bool value)
	{
		if (this.flipY != value)
		{
			this.flipY = value;
			this.UpdateTextureCoords();
		}
	}
	
	virtual public void CreateMaterial()
	{
		this.thisMeshRenderer.material = new UnityEngine.Material(UnityEngine.Shader.Find("TextureOnly"));
	}
	
	virtual public void SetAlpha(float value)
	{
		// Alpha changes are ignored while the sprite is opaque. The shader must expose _Color.
		if (this.isTransparent)
		{
			UnityEngine.Color color = this.thisMeshRenderer.material.GetColor("_Color");
			color.a = value;
			this.thisMeshRenderer.material.SetColor("_Color", color);
		}
	}
	
	virtual public void SetColor(UnityEngine.Color spriteColor)
	{
		this.thisMeshRenderer.material.SetColor("_Color", spriteColor);
	}
	
	virtual public void SetTile(float tileX, float tileY)
	{
		this.useTexCoord = false;
		this.tile = new UnityEngine.Vector2(tileX, tileY);
		this.UpdateTextureCoords();
	}
	
	override public void SetAnchorPoint(float pointX, float pointY)
	{
		base.SetAnchorPoint(pointX, pointY);
		this.SetContentSize2D(this.contentSize.x, this.contentSize.y);
	}
	
	override public void SetContentSize(float contentWidth, float contentHeight, UnityEngine.Vector2 screenSize, float orthoSize, float screenRatio)
	{
		base.SetContentSize(contentWidth, contentHeight, screenSize, orthoSize, screenRatio);
		// The quad is offset by the anchor point. Example: world size (2,1) with anchor (0.5,0.5)
		// gives left -1 and bottom -0.5, so the quad spans -1..1 by -0.5..0.5. Anchor (0,0) places
		// the pivot at the lower-left corner.
		float left = -this.worldContentSize.x * this.anchorPoint.x;
		float bottom = -this.worldContentSize.y * this.anchorPoint.y;
		this.thisMeshFilter.mesh.vertices = new UnityEngine.Vector3[] { new UnityEngine.Vector3(left, bottom, 0f), new UnityEngine.Vector3(left, bottom + this.worldContentSize.y, 0f), new UnityEngine.Vector3(left + this.worldContentSize.x, bottom + this.worldContentSize.y, 0f), new UnityEngine.Vector3(left + this.worldContentSize.x, bottom, 0f) };
		this.thisMeshFilter.mesh.RecalculateBounds();
	}
	
	virtual public void SetNormalizeContentSizeFromTexture(float screenNormalizeValue)
	{
		if ((bool)this.thisMeshRenderer.material && (bool)this.thisMeshRenderer.material.mainTexture)
		{
			float textureWidth = UnityScript.Lang.UnityBuiltins.parseFloat(this.thisMeshRenderer.material.mainTexture.width);
			float textureHeight = this.thisMeshRenderer.material.mainTexture.height;
			// Example: a 256x128 texture gives aspect 2.
			float aspect = textureWidth / textureHeight;
			if (this.isGUIObject)
			{
				// GUI objects normalize against the live screen aspect and others against the
				// origin aspect. Example: aspect 2 on a 1.5 screen with value 0.1 gives normalized
				// width 0.1333 and height 0.1.
				this.SetNormalizeContentSize2D(aspect / Screen2D.GetScreenRatio() * screenNormalizeValue, screenNormalizeValue);
			}
			else
			{
				this.SetNormalizeContentSize2D(aspect / Screen2D.GetOriginScreenRatio() * screenNormalizeValue, screenNormalizeValue);
			}
		}
	}
	
	override public void SetRelativeWidthFromTexture()
	{
		if ((bool)this.thisMeshRenderer.material && (bool)this.thisMeshRenderer.material.mainTexture)
		{
			float textureWidth = UnityScript.Lang.UnityBuiltins.parseFloat(this.thisMeshRenderer.material.mainTexture.width);
			float textureHeight = this.thisMeshRenderer.material.mainTexture.height;
			float aspect = textureWidth / textureHeight;
			if (this.useTexCoord)
			{
				// With explicit coordinates, the aspect of the pixel sub-rectangle is used.
				// Example: (0,0,0.5,1) on 256x128 gives 128/128 = 1.
				aspect = (this.textCoord.z - this.textCoord.x) * this.thisMeshRenderer.material.mainTexture.width / ((this.textCoord.w - this.textCoord.y) * this.thisMeshRenderer.material.mainTexture.height);
			}
			if (this.isGUIObject)
			{
				// Keeps the current content height as a fraction of screen height (live for GUI
				// objects, origin otherwise) and rescales the width to match the aspect.
				this.SetNormalizeRelativeContentSize2D(this.contentSize.y / UnityEngine.Screen.height * aspect, this.contentSize.y / UnityEngine.Screen.height);
			}
			else
			{
				this.SetNormalizeRelativeContentSize2D(this.contentSize.y / Screen2D.originScreenSize.y * aspect, this.contentSize.y / Screen2D.originScreenSize.y);
			}
		}
	}
	
	virtual public void SetTexture(UnityEngine.Texture2D tex)
	{
		// A null texture or missing material leaves the current texture unchanged.
		if ((bool)tex && (bool)this.thisMeshRenderer.material)
		{
			this.thisMeshRenderer.material.mainTexture = tex;
		}
	}
	
	virtual public void SetTexture(System.String texName, System.String resourcePath)
	{
		// If the lookup returns null, the overload above ignores it and the current texture stays.
		this.SetTexture(this.textureFactory.FindOrCreateTexture(texName, resourcePath));
	}
	
	public virtual void Update()
	{
		// UVs are rebuilt every frame, so any direct write to mesh.uv elsewhere is overwritten on
		// the next Update.
		this.UpdateTextureCoords();
	}
	
	public override void Main()
	{
	}
}
