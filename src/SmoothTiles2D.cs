/*
 * Draws soft edge pieces around a 2D sprite tile wherever it borders a tile with a different
 * sprite. On start, the tile moves itself onto the "st2d" layer. After a short delay it loads the
 * side and corner prefabs and runs DrawTransitions. DrawTransitions chooses the side and corner
 * sprites, probes the eight surrounding cells with short linecasts masked to that layer, and
 * decides for each direction whether a piece is allowed. It then creates rotated, scaled and
 * tinted pieces as children of the tile. DeleteTransition removes those children by direction,
 * UpdateTransitions clears them all and redraws, and Update repeats that redraw on a timer when
 * isDynamic is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Unity adds a BoxCollider2D and a SpriteRenderer when this script is added. The code calls
/// GetComponent for both without a null check, and the sprite renderer's bounds set the reach of
/// every probe and the size of every piece.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Transform))]
[RequireComponent(typeof(SpriteRenderer))]

public class SmoothTiles2D : MonoBehaviour {
	/// <summary>
	/// When false, DrawTransitions turns off all eight direction flags, so this tile draws no
	/// pieces. Neighbors still decide on their own whether to draw toward it.
	/// </summary>
	public bool _CanTransition = true;
	/// <summary>
	/// Tint for every piece. Only its red, green and blue parts are kept, because the stacking
	/// logic driven by alphaMultiplyer always replaces the alpha.
	/// </summary>
	public Color _Color;
	/// <summary>
	/// Ranks tiles against each other. This tile draws a piece toward a neighbor only when the
	/// neighbor's OverlapOrder is strictly lower. Example: this tile at 2 and a neighbor at 1 gives
	/// a piece. Equal values give no piece on either tile.
	/// </summary>
	public float OverlapOrder = 0;
	/// <summary>
	/// Read by neighboring tiles. When false, none of them draw a piece toward this tile, whatever
	/// their OverlapOrder.
	/// </summary>
	public bool CanBeTransitionedTo = true;
	/// <summary>
	/// Together with pixelation and filterMode, selects which pair of side and corner sprites
	/// DrawTransitions loads. All three are ignored when InfiniteAlpha is set.
	/// </summary>
	public Style style;
	public Pixelation pixelation;
	/// <summary>
	/// This is the nested FilterMode enum declared below, not UnityEngine.FilterMode. It only
	/// selects part of a resource name in DrawTransitions.
	/// </summary>
	public FilterMode filterMode;
	/// <summary>
	/// When set, Update clears and redraws all pieces on a timer, so changed or moved neighbors are
	/// picked up without calling UpdateTransitions by hand.
	/// </summary>
	public bool isDynamic = false;
	[Range(0, 5000)]
	public float DynamicUpdateRate = 0;
	[Range(0, 100)]
	public float LengthRandomizerPercent = 0;
	/// <summary>
	/// Loads the infiniteSide and infiniteCorner sprites in place of the style, pixelation and
	/// filter choice.
	/// </summary>
	public bool InfiniteAlpha = false;
	[Range(0, 5)]
	public float lengthMultiplyer = 1;
	[Range(0, 10)]
	public float alphaMultiplyer = 1;
	[Range(0, 100)]
	public float AlphaRandomizerPercent = 0;
	
	/// <summary>
	/// Seconds accumulated in Update since the last redraw request.
	/// </summary>
	private float dynamicCounter = 0; //Used for Dynamics.. do not touch
	
	/// <summary>
	/// A neighbor whose tag, layer index or sprite matches any entry in these arrays gets no piece
	/// from this tile. An empty array excludes nothing.
	/// </summary>
	public string[] TagsToNotTransitionTo;
	public int[] LayersToNotTransitionTo;
	public Sprite[] SpritesToNotTransitionTo;
	
	private GameObject[] STOREALLTRANSITIONS;
	
	/// <summary>
	/// Prefabs loaded from Resources in startWait and instantiated once for each piece.
	/// DrawTransitions needs them loaded before it runs.
	/// </summary>
	private GameObject side, corner;
	/// <summary>
	/// Chosen at the start of each DrawTransitions call and assigned to every new side or corner
	/// piece.
	/// </summary>
	private Sprite sideSprite, cornerSprite;
	
	/// <summary>
	/// One flag per direction, kept between calls. A flag is rewritten only when its probe hits
	/// something or when _CanTransition is false, so an empty direction can keep a value from an
	/// earlier call. Drawing also needs the probe to hit, so that leftover value draws nothing.
	/// </summary>
	private bool 
	canTransition = true, 
	canTransitionLeft = true, 
	canTransitionRight = true, 
	canTransitionTop = true, 
	canTransitionBottom = true,
	canTransitionTopRight = true,
	canTransitionBottomRight = true,
	canTransitionTopLeft = true,
	canTransitionBottomLeft = true;
	
	/// <summary>
	/// Starts true, so with isDynamic set the very first Update asks for a redraw.
	/// </summary>
	private bool dynamicReset = true;
	
	/// <summary>
	/// Random draws made once in Start. Each lies between minus and plus its percentage, divided by
	/// 10000.
	/// </summary>
	private float alphaRandomizerStore, lengthRandomizerStore;
	
	//---- Physics Settings ----
	private int lm;
	private static Dictionary<string, int> ms;

	/// <summary>
	/// Linecasts from 0.001 above the top edge of the sprite bounds to a point one full height
	/// above the center, masked to the st2d layer. The segment covers the near half of the cell
	/// above. Starting just outside the edge keeps the cast from starting inside this tile's own
	/// bounds. Example: a 1-high tile at (0,0) casts from (0,0.501) to (0,1). The RaycastHit2D
	/// turns into true when a collider was hit.
	/// </summary>
	private bool isTop () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.y + 0.001f);
		Vector2 lineCastEnd2 = (Vector2)transform.position + (Vector2.up * GetComponent<SpriteRenderer>().bounds.extents.y * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	/// <summary>
	/// Mirror of isTop below the tile: the cast runs from 0.001 under the bottom edge to one full
	/// height below the center.
	/// </summary>
	private bool isBottom () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.y - 0.001f);
		Vector2 lineCastEnd2 = (Vector2)transform.position - (Vector2.up * GetComponent<SpriteRenderer>().bounds.extents.y * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Horizontal probe to the left based on the x extent. For a tile 1 wide at (0,0), it casts
	/// from (-0.501,0) to (-1,0).
	/// </summary>
	private bool isLeft () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y);
		Vector2 lineCastEnd2 = (Vector2)transform.position - (Vector2.right * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Mirror of isLeft on the right side: for a tile 1 wide at (0,0), it casts from (0.501,0) to
	/// (1,0).
	/// </summary>
	private bool isRight () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y);
		Vector2 lineCastEnd2 = (Vector2)transform.position + (Vector2.right * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}

	/// <summary>
	/// Diagonal probe from just outside the top-right corner to a point one width up and one width
	/// right of the center. Both axes use the x extent, which matches the sprite's corner when the
	/// tile is square. Example: a 1 by 1 tile at (0,0) casts from (0.501,0.501) to (1,1).
	/// </summary>
	private bool isTopRight () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.right + Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Same diagonal probe toward the top left: the x offsets are negated and the y offsets match
	/// isTopRight.
	/// </summary>
	private bool isTopLeft () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.up - Vector3.right) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Diagonal probe toward the bottom right. Like the other diagonals, it uses the x extent for
	/// both axes.
	/// </summary>
	private bool isBottomRight () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.right - Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Diagonal probe toward the bottom left, with both offsets negated compared with isTopRight.
	/// </summary>
	private bool isBottomLeft () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((-Vector3.right - Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Casts the same segment as isTop but returns the full hit, so DrawTransitions can read the
	/// neighbor's transform, components, tag and layer. The hit's transform is null when nothing
	/// was hit.
	/// </summary>
	private RaycastHit2D isTopInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.y + 0.001f);
		Vector2 lineCastEnd2 = (Vector2)transform.position + (Vector2.up * GetComponent<SpriteRenderer>().bounds.extents.y * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the segment isBottom casts.
	/// </summary>
	private RaycastHit2D isBottomInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.y - 0.001f);
		Vector2 lineCastEnd2 = (Vector2)transform.position - (Vector2.up * GetComponent<SpriteRenderer>().bounds.extents.y * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the segment isLeft casts.
	/// </summary>
	private RaycastHit2D isLeftInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y);
		Vector2 lineCastEnd2 = (Vector2)transform.position - (Vector2.right * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the segment isRight casts. It is called again for every check and
	/// exclusion entry, and each call is a new linecast.
	/// </summary>
	private RaycastHit2D isRightInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y);
		Vector2 lineCastEnd2 = (Vector2)transform.position + (Vector2.right * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}

	/// <summary>
	/// Returns the full hit for the top-right diagonal segment.
	/// </summary>
	private RaycastHit2D isTopRightInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.right + Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the top-left diagonal segment.
	/// </summary>
	private RaycastHit2D isTopLeftInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.up - Vector3.right) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the bottom-right diagonal segment.
	/// </summary>
	private RaycastHit2D isBottomRightInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x + GetComponent<SpriteRenderer>().bounds.extents.x + 0.001f, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((Vector3.right - Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Returns the full hit for the bottom-left diagonal segment.
	/// </summary>
	private RaycastHit2D isBottomLeftInfo () {
		Vector2 lineCastStart2 = new Vector2(transform.position.x - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f, transform.position.y - GetComponent<SpriteRenderer>().bounds.extents.x - 0.001f);
		Vector2 lineCastEnd2 = transform.position + ((-Vector3.right - Vector3.up) * GetComponent<SpriteRenderer>().bounds.extents.x * 2);
		RaycastHit2D hit2 = Physics2D.Linecast(lineCastStart2, lineCastEnd2, lm);
		return hit2;
	}
	
	/// <summary>
	/// Runs once. It schedules the delayed drawing, randomizes the two multipliers and puts this
	/// tile on the st2d layer that every probe is masked to.
	/// </summary>
	void Start()
	{
		
		// The coroutine is started by its name, so renaming startWait also needs this string
		// changed.
		StartCoroutine("startWait");
		
		
		// Example: an AlphaRandomizerPercent of 50 gives a store between -0.005 and 0.005.
		alphaRandomizerStore = Random.Range(-AlphaRandomizerPercent, AlphaRandomizerPercent)/10000;
		lengthRandomizerStore = Random.Range(-LengthRandomizerPercent, LengthRandomizerPercent)/10000;
		
		// The change is multiplier × percent × store, so the largest relative change is percent
		// squared over 10000. A percent of 50 allows up to ±25%, and 100 allows up to ±100%.
		// Example: alphaMultiplyer 2, percent 50 and a Random.Range result of 30 give a store of
		// 0.003, and 2 + 2×50×0.003 = 2.3.
		alphaMultiplyer += alphaMultiplyer * AlphaRandomizerPercent * alphaRandomizerStore;
		lengthMultiplyer += lengthMultiplyer * LengthRandomizerPercent * lengthRandomizerStore;
		
		
		// Probes only see colliders on this layer, so other tiles can find this tile only after
		// this line has run.
		this.gameObject.layer = LayerMask.NameToLayer("st2d");
		
		// Single-bit mask for the st2d layer index, used by every Linecast above.
		lm = 1 << LayerMask.NameToLayer("st2d");

	}
	
	/// <summary>
	/// The 0.02-second wait gives tiles that started in the same frame time to finish their Start
	/// and join the st2d layer before this tile probes for them.
	/// </summary>
	private IEnumerator startWait()
	{
		yield return new WaitForSeconds(0.02f);
		// DrawTransitions instantiates these prefabs, so they are loaded here before its call
		// below.
		side = (GameObject)Resources.Load("SmoothTiles2D/Prefabs/Side");
		corner = (GameObject)Resources.Load("SmoothTiles2D/Prefabs/Corner");
		
		DrawTransitions();
	
		// The collider becomes a trigger only after this tile has probed and drawn. Under Unity's
		// default 2D query settings, linecasts still report trigger colliders, so other tiles can
		// keep finding this one.
		GetComponent<BoxCollider2D>().isTrigger = true;
	}
	
	/// <summary>
	/// Full redraw: removes every child piece and draws again. Destroy takes effect at the end of
	/// the frame, so the old pieces still exist while the new ones are created.
	/// </summary>
	public void UpdateTransitions()
	{
		
		DeleteTransition("all");
		DrawTransitions();
		
	}

	

	/// <summary>
	/// Works in three stages: choose the sprites, set one flag per direction from the probes and
	/// the neighbor's settings, then create pieces. A piece is made for each allowed side, and for
	/// each allowed corner whose two adjoining sides are also allowed. It only adds pieces, so
	/// calling it twice without DeleteTransition doubles them; UpdateTransitions pairs the two
	/// calls.
	/// </summary>
	public void DrawTransitions () {

		//--------Determines which sprite to use for transitions-------------
		if (InfiniteAlpha)
		{
			// InfiniteAlpha takes precedence over style, pixelation and filterMode.
			sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/infiniteSide");
			cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/infiniteCorner");
		}
		else
		{
			// Resource names follow Style_Nbit_Side_Filter and Style_Nbit_Corner_Filter under
			// SmoothTiles2D/Transitions. Adding an enum member needs matching sprites there and a
			// case here. A combination with no case leaves the sprites from the previous call in
			// place.
			switch(pixelation)
			{

			case Pixelation._8Bit:
				// The inner switches use the class's own FilterMode and Style enums. The same
				// three-by-five layout repeats for each pixelation.
				switch(filterMode)
				{

				case FilterMode.Bilinear:
					switch (style) {

					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Corner_Bilinear");
						break;

					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Corner_Bilinear");
						break;

					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Corner_Bilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Corner_Bilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Corner_Bilinear");
						break;
					}
					break;
				case FilterMode.Point:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Corner_Point");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Corner_Point");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Corner_Point");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Corner_Point");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Corner_Point");
						break;
					}
					break;
				case FilterMode.Trilinear:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_8bit_Corner_Trilinear");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_8bit_Corner_Trilinear");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_8bit_Corner_Trilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_8bit_Corner_Trilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_8bit_Corner_Trilinear");
						break;
					}
					break;
				
				}
				break;
				
			// The 16bit branch has the same layout as 8bit, with only the bit part of the names
			// changed.
			case Pixelation._16Bit:
				switch(filterMode)
				{
				
				case FilterMode.Bilinear:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Corner_Bilinear");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Corner_Bilinear");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Corner_Bilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Corner_Bilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Corner_Bilinear");
						break;
					}
					break;
				case FilterMode.Point:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Corner_Point");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Corner_Point");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Corner_Point");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Corner_Point");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Corner_Point");
						break;
					}
					break;
				case FilterMode.Trilinear:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_16bit_Corner_Trilinear");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_16bit_Corner_Trilinear");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_16bit_Corner_Trilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_16bit_Corner_Trilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_16bit_Corner_Trilinear");
						break;
					}
					break;
					
				}
				break;
				
			// The 32bit branch has the same layout again.
			case Pixelation._32Bit:
				switch(filterMode)
				{
					
				case FilterMode.Bilinear:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Corner_Bilinear");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Corner_Bilinear");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Corner_Bilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Corner_Bilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Side_Bilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Corner_Bilinear");
						break;
					}
					break;
				case FilterMode.Point:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Corner_Point");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Corner_Point");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Corner_Point");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Corner_Point");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Side_Point");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Corner_Point");
						break;
					}
					break;
				case FilterMode.Trilinear:
					switch (style) {
						
					case Style.Basic:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Basic_32bit_Corner_Trilinear");
						break;
						
					case Style.Exponential:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Exponential_32bit_Corner_Trilinear");
						break;
						
					case Style.Jagged:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Jagged_32bit_Corner_Trilinear");
						break;
						
					case Style.Curvy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Curvy_32bit_Corner_Trilinear");
						break;
						
					case Style.Bumpy:
						sideSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Side_Trilinear");
						cornerSprite = (Sprite)Resources.Load("SmoothTiles2D/Transitions/Bumpy_32bit_Corner_Trilinear");
						break;
					}
					break;
					
				}
				break;
			}
			
		}
		



		
	//--------Determines which transitions should be drawn-------------
		
	//canTransition----------
		
			if (!_CanTransition) 
			{
				// Clearing every flag here keeps all eight drawing blocks below from running,
				// whatever the probes find.
				canTransitionBottom = false;
				canTransitionBottomLeft = false;
				canTransitionBottomRight = false;
				canTransitionLeft = false;
				canTransitionRight = false;
				canTransitionTop = false;
				canTransitionTopLeft = false;
				canTransitionTopRight = false;
			}
			else
			{
				
				
			//canTransitionRight----
			if (isRightInfo().transform != null)
				{
					if (isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionRight = false;
					} 

					// This comparison writes the flag in both branches, and every check after it
					// can only clear the flag. The effective rule: a piece is allowed when the
					// neighbor's sprite differs, the neighbor has a SmoothTiles2D with a strictly
					// lower OverlapOrder and CanBeTransitionedTo set, and its tag, layer and
					// sprite are not excluded. Two tiles with the same sprite never get a piece
					// between them.
					if (isRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionRight = false;
					}
					else
					{
						canTransitionRight = true;
					}


					// A neighbor without SmoothTiles2D, or with an equal or higher OverlapOrder,
					// gets no piece from this tile. Example: this tile at 5 and a neighbor at 3
					// draws. This tile at 3 and a neighbor at 5 does not, and the neighbor draws
					// instead if its own checks pass.
					if (isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionRight = false;
					}

					// Applies the neighbor's own opt-out, which is set on the neighbor rather than
					// here.
					if (isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionRight = false;
					}


					// Each exclusion list is scanned in full, and one match clears the flag. Every
					// isRightInfo call inside these loops runs a new linecast.
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isRightInfo().transform.tag)
						{
							canTransitionRight = false;
						}
					}

					// The probes are masked to the st2d layer, so every neighbor reached here is
					// on that layer. An entry equal to its index therefore excludes every
					// neighbor, and other entries never match.
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isRightInfo().transform.gameObject.layer)
						{
							canTransitionRight = false;
						}
					}

					// Compared by reference with the neighbor's current sprite asset.
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionRight = false;
						}
					}


				}


			//canTransitionLeft----
			if (isLeftInfo().transform != null)
				{
					// The left neighbor goes through the same checks as the right neighbor, in the
					// same order.
					if (isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionLeft = false;
					} 
					
					// As on the right, this comparison decides the flag before the later checks,
					// which can only clear it.
					if (isLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionLeft = false;
					}
					else
					{
						canTransitionLeft = true;
					}
					
					
					// The same strict OverlapOrder comparison as on the right.
					if (isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionLeft = false;
					}
					
					if (isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionLeft = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isLeftInfo().transform.tag)
						{
							canTransitionLeft = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isLeftInfo().transform.gameObject.layer)
						{
							canTransitionLeft = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionLeft = false;
						}
					}

				}


			//canTransitionTop-----
			if (isTopInfo().transform != null)
				{
					// The neighbor above goes through the same checks, in the same order.
					if (isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionTop = false;
					} 
					
					// Same rule as on the right: a differing sprite sets the flag, and the checks
					// below can only clear it.
					if (isTopInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionTop = false;
					}
					else
					{
						canTransitionTop = true;
					}
					
	
					// Same strict OverlapOrder comparison.
					if (isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionTop = false;
					}
					
					if (isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isTopInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionTop = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isTopInfo().transform.tag)
						{
							canTransitionTop = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isTopInfo().transform.gameObject.layer)
						{
							canTransitionTop = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isTopInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionTop = false;
						}
					}

				}


			//canTransitionBottom--
			if (isBottomInfo().transform != null)
				{
					// The neighbor below goes through the same checks, in the same order.
					if (isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionBottom = false;
					} 
					
					if (isBottomInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionBottom = false;
					}
					else
					{
						canTransitionBottom = true;
					}
					

					// Same strict OverlapOrder comparison.
					if (isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionBottom = false;
					}
					
					if (isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isBottomInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionBottom = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isBottomInfo().transform.tag)
						{
							canTransitionBottom = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isBottomInfo().transform.gameObject.layer)
						{
							canTransitionBottom = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isBottomInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionBottom = false;
						}
					} 

				}


			//canTransitionBottomLeft--
			if (isBottomLeftInfo().transform != null)
				{
					// Diagonal neighbors go through the same checks. The resulting flag is used
					// only for a corner piece, which also needs both adjoining side flags.
					if (isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionBottomLeft = false;
					} 
					
					if (isBottomLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionBottomLeft = false;
					}
					else
					{
						canTransitionBottomLeft = true;
					}
					
					
					// Same strict OverlapOrder comparison for the bottom-left diagonal.
					if (isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionBottomLeft = false;
					}
					
					if (isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isBottomLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionBottomLeft = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isBottomLeftInfo().transform.tag)
						{
							canTransitionBottomLeft = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isBottomLeftInfo().transform.gameObject.layer)
						{
							canTransitionBottomLeft = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isBottomLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionBottomLeft = false;
						}
					} 

				}


			//canTransitionBottomRight--
			if (isBottomRightInfo().transform != null)
				{
					// Same checks for the bottom-right diagonal neighbor.
					if (isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionBottomRight = false;
					} 
					
					if (isBottomRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionBottomRight = false;
					}
					else
					{
						canTransitionBottomRight = true;
					}
					
					
					if (isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionBottomRight = false;
					}
					
					if (isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isBottomRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionBottomRight = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isBottomRightInfo().transform.tag)
						{
							canTransitionBottomRight = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isBottomRightInfo().transform.gameObject.layer)
						{
							canTransitionBottomRight = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isBottomRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionBottomRight = false;
						}
					} 

				}



			//canTransitionTopRight--
			if (isTopRightInfo().transform != null)
				{
					// Same checks for the top-right diagonal neighbor.
					if (isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionTopRight = false;
					} 
					
					if (isTopRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionTopRight = false;
					}
					else
					{
						canTransitionTopRight = true;
					}
					
					
					if (isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionTopRight = false;
					}
					
					if (isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isTopRightInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionTopRight = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isTopRightInfo().transform.tag)
						{
							canTransitionTopRight = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isTopRightInfo().transform.gameObject.layer)
						{
							canTransitionTopRight = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isTopRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionTopRight = false;
						}
					} 

				}


			//canTransitionTopLeft--
			if (isTopLeftInfo().transform != null)
				{
					// Same checks for the top-left diagonal neighbor.
					if (isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().enabled == false)
					{
						canTransitionTopLeft = false;
					} 
					
					if (isTopLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite == GetComponent<SpriteRenderer>().sprite)
					{
						canTransitionTopLeft = false;
					}
					else
					{
						canTransitionTopLeft = true;
					}
					
					
					if (isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() == null || isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().OverlapOrder >= OverlapOrder)
					{
						canTransitionTopLeft = false;
					}
					
					if (isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>() != null && !isTopLeftInfo().transform.gameObject.GetComponent<SmoothTiles2D>().CanBeTransitionedTo)
					{
						canTransitionTopLeft = false;
					}
					
					
					for (int i = 0; i < TagsToNotTransitionTo.Length; i++)
					{
						if (TagsToNotTransitionTo[i] == isTopLeftInfo().transform.tag)
						{
							canTransitionTopLeft = false;
						}
					}
					
					for (int i = 0; i < LayersToNotTransitionTo.Length; i++)
					{
						if (LayersToNotTransitionTo[i] == isTopLeftInfo().transform.gameObject.layer)
						{
							canTransitionTopLeft = false;
						}
					}
					
					for (int i = 0; i < SpritesToNotTransitionTo.Length; i++)
					{
						if (SpritesToNotTransitionTo[i] == isTopLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sprite)
						{
							canTransitionTopLeft = false;
						}
					} 

				}
			}
		
		
		


		if (canTransition) 
		{
			// A side needs both a hit and an allowed flag. The probe runs again here rather than
			// reusing the hit from the checks above.
			if (isLeft () && canTransitionLeft) {
				// Created without a parent: world position, rotation and scale are set first, and
				// the tile becomes the parent last.
				GameObject sideChildL = Instantiate (side);
				sideChildL.GetComponent<SpriteRenderer> ().sprite = sideSprite;
				// The left side turns the sprite 90 degrees. Top uses 0, bottom 180 and right 270
				// to face the same sprite toward the other sides.
				sideChildL.transform.rotation = Quaternion.Euler (0, 0, 90);
				// Centered on the middle of the left edge of the sprite bounds.
				sideChildL.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y, transform.position.z);
				// Uniform scale that makes the piece as long as the tile is wide. The rotation is
				// already applied, so the piece's world bounds have width and height swapped, and
				// its unrotated width is read from size.y. Example: a tile 1 wide and a side
				// sprite 0.5 wide give scale 2 on both axes. The tile's width is used for every
				// side.
				sideChildL.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildL.GetComponent<SpriteRenderer> ().bounds.size.y, transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildL.GetComponent<SpriteRenderer> ().bounds.size.y, 1);
				// Stretches only local y, the axis across the edge. lengthMultiplyer therefore
				// changes how far the piece reaches while the piece stays one edge long.
				sideChildL.transform.localScale = new Vector3(sideChildL.transform.localScale.x,sideChildL.transform.localScale.y * lengthMultiplyer,sideChildL.transform.localScale.z);
				// The alpha of this color is overwritten after the stacking loop.
				sideChildL.GetComponent<SpriteRenderer> ().color = _Color;
				// Takes the neighbor's sorting order rather than this tile's.
				sideChildL.GetComponent<SpriteRenderer>().sortingOrder = isLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				// Assigning the parent keeps the world position, rotation and scale set above. It
				// also brings the piece under DeleteTransition, which only looks at children.
				sideChildL.transform.parent = this.transform;


				// Stacks full-opacity clones to go beyond alpha 1. The loop runs for each whole i
				// from 1 while i is below alphaMultiplyer. Afterwards the first piece's alpha
				// becomes the fractional part, or alphaMultiplyer itself when it is whole.
				// Example: 2.3 gives clones for i = 1 and 2 at alpha 1 and the first piece at 0.3.
				// A value of 2 gives one clone and a first piece at 2, and 0.5 gives no clone and
				// alpha 0.5.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					// Cloned before the first piece's alpha changes, so each copy starts from
					// _Color before its alpha is forced to 1.
					GameObject sideChildL_ = Instantiate(sideChildL);
					
					sideChildL_.GetComponent<SpriteRenderer>().color = new Color(sideChildL.GetComponent<SpriteRenderer>().color.r, sideChildL.GetComponent<SpriteRenderer>().color.g, sideChildL.GetComponent<SpriteRenderer>().color.b , 1f);
					// The clone's position is set to the same edge point as the first piece.
					sideChildL_.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y, transform.position.z);
					
					
					sideChildL_.transform.parent = this.transform;
					
				}

				// Casting to int truncates, so the cast equals the value only when there is no
				// fraction.
				if((int)alphaMultiplyer == alphaMultiplyer){
					sideChildL.GetComponent<SpriteRenderer> ().color = new Color(sideChildL.GetComponent<SpriteRenderer> ().color.r, sideChildL.GetComponent<SpriteRenderer> ().color.g,sideChildL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					// Uses only the fraction, because the whole part is already covered by the
					// clones. Example: 3.75 leaves 0.75 here.
					sideChildL.GetComponent<SpriteRenderer> ().color = new Color(sideChildL.GetComponent<SpriteRenderer> ().color.r, sideChildL.GetComponent<SpriteRenderer> ().color.g,sideChildL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}
			}
			
			// Right side: the same steps as the left, turned 270 degrees and placed at the middle
			// of the right edge.
			if (isRight () && canTransitionRight) {
				GameObject sideChildR = Instantiate (side);
				sideChildR.GetComponent<SpriteRenderer> ().sprite = sideSprite;
				sideChildR.transform.rotation = Quaternion.Euler (0, 0, 270);
				sideChildR.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y, transform.position.z);
				// After the 270-degree turn, the bounds are swapped again, so the piece's
				// unrotated width comes from size.y, as on the left.
				sideChildR.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildR.GetComponent<SpriteRenderer> ().bounds.size.y, transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildR.GetComponent<SpriteRenderer> ().bounds.size.y, 1);
				// Stretches the depth only, as for the left side.
				sideChildR.transform.localScale = new Vector3(sideChildR.transform.localScale.x,sideChildR.transform.localScale.y * lengthMultiplyer,sideChildR.transform.localScale.z);
				sideChildR.GetComponent<SpriteRenderer> ().color = _Color;
				sideChildR.GetComponent<SpriteRenderer>().sortingOrder = isRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				sideChildR.transform.parent = this.transform;

				// Same stacking as the left side. Example: 1.5 gives no clone and a first piece
				// with alpha 0.5.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject sideChildR_ = Instantiate(sideChildR);
					
					sideChildR_.GetComponent<SpriteRenderer>().color = new Color(sideChildR.GetComponent<SpriteRenderer>().color.r, sideChildR.GetComponent<SpriteRenderer>().color.g, sideChildR.GetComponent<SpriteRenderer>().color.b , 1f);
					sideChildR_.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y, transform.position.z);
					
					sideChildR_.transform.parent = this.transform;
					
				}
				// Whole-number check, as for the left side.
				if((int)alphaMultiplyer == alphaMultiplyer){
					sideChildR.GetComponent<SpriteRenderer> ().color = new Color(sideChildR.GetComponent<SpriteRenderer> ().color.r, sideChildR.GetComponent<SpriteRenderer> ().color.g,sideChildR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					sideChildR.GetComponent<SpriteRenderer> ().color = new Color(sideChildR.GetComponent<SpriteRenderer> ().color.r, sideChildR.GetComponent<SpriteRenderer> ().color.g,sideChildR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}

				}
			
			// Top side: the piece has no rotation and sits at the middle of the top edge.
			if (isTop () && canTransitionTop) {
				GameObject sideChildT = Instantiate (side);
				sideChildT.GetComponent<SpriteRenderer> ().sprite = sideSprite;
				sideChildT.transform.rotation = Quaternion.Euler (0, 0, 0);
				sideChildT.transform.position = new Vector3 (transform.position.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				// Without rotation, the piece's width is read straight from size.x. Example: a
				// tile 1 wide and a side sprite 0.25 wide give scale 4 on both axes.
				sideChildT.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildT.GetComponent<SpriteRenderer> ().bounds.size.x, transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildT.GetComponent<SpriteRenderer> ().bounds.size.x, 1);
				sideChildT.transform.localScale = new Vector3(sideChildT.transform.localScale.x,sideChildT.transform.localScale.y * lengthMultiplyer,sideChildT.transform.localScale.z);
				sideChildT.GetComponent<SpriteRenderer> ().color = _Color;
				// Sorting order comes from the neighbor above.
				sideChildT.GetComponent<SpriteRenderer>().sortingOrder = isTopInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				sideChildT.transform.parent = this.transform;

				// Same stacking as the other sides.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject sideChildT_ = Instantiate(sideChildT);
					
					sideChildT_.GetComponent<SpriteRenderer>().color = new Color(sideChildT.GetComponent<SpriteRenderer>().color.r, sideChildT.GetComponent<SpriteRenderer>().color.g, sideChildT.GetComponent<SpriteRenderer>().color.b , 1f);;
					sideChildT_.transform.position = new Vector3 (transform.position.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
					
					
					sideChildT_.transform.parent = this.transform;
					
				}
				// Whole-number check, as for the left side.
				if((int)alphaMultiplyer == alphaMultiplyer){
					sideChildT.GetComponent<SpriteRenderer> ().color = new Color(sideChildT.GetComponent<SpriteRenderer> ().color.r, sideChildT.GetComponent<SpriteRenderer> ().color.g,sideChildT.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					sideChildT.GetComponent<SpriteRenderer> ().color = new Color(sideChildT.GetComponent<SpriteRenderer> ().color.r, sideChildT.GetComponent<SpriteRenderer> ().color.g,sideChildT.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}

				}
			
			// Bottom side: turned 180 degrees and placed at the middle of the bottom edge.
			if (isBottom () && canTransitionBottom) {
				GameObject sideChildB = Instantiate (side);
				sideChildB.GetComponent<SpriteRenderer> ().sprite = sideSprite;
				sideChildB.transform.rotation = Quaternion.Euler (0, 0, 180);
				sideChildB.transform.position = new Vector3 (transform.position.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				// A 180-degree turn keeps width as width, so size.x is read as on the top side.
				sideChildB.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildB.GetComponent<SpriteRenderer> ().bounds.size.x, transform.GetComponent<SpriteRenderer> ().bounds.size.x / sideChildB.GetComponent<SpriteRenderer> ().bounds.size.x, 1);
				sideChildB.transform.localScale = new Vector3(sideChildB.transform.localScale.x,sideChildB.transform.localScale.y * lengthMultiplyer,sideChildB.transform.localScale.z);
				sideChildB.GetComponent<SpriteRenderer> ().color = _Color;
				sideChildB.GetComponent<SpriteRenderer>().sortingOrder = isBottomInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
				sideChildB.transform.parent = this.transform;

				// Same stacking as the other sides.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject sideChildB_ = Instantiate(sideChildB);
					
					sideChildB_.GetComponent<SpriteRenderer>().color = new Color(sideChildB.GetComponent<SpriteRenderer>().color.r, sideChildB.GetComponent<SpriteRenderer>().color.g, sideChildB.GetComponent<SpriteRenderer>().color.b , 1f);
					sideChildB_.transform.position = new Vector3 (transform.position.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
					
					
					sideChildB_.transform.parent = this.transform;
					
				}

				// Whole-number check, as for the left side.
				if((int)alphaMultiplyer == alphaMultiplyer){
					sideChildB.GetComponent<SpriteRenderer> ().color = new Color(sideChildB.GetComponent<SpriteRenderer> ().color.r, sideChildB.GetComponent<SpriteRenderer> ().color.g,sideChildB.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					sideChildB.GetComponent<SpriteRenderer> ().color = new Color(sideChildB.GetComponent<SpriteRenderer> ().color.r, sideChildB.GetComponent<SpriteRenderer> ().color.g,sideChildB.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}

				}
			
			
			// A corner needs its diagonal neighbor and both adjoining side neighbors to be hit and
			// allowed, so a diagonal neighbor alone gets no corner. The probes run again here,
			// while the flags come from the checks above.
			if (isTopLeft () && canTransitionTopLeft && isLeft () && canTransitionLeft && isTop () && canTransitionTop) {
				GameObject cornerChildTL = Instantiate (corner);
				cornerChildTL.GetComponent<SpriteRenderer> ().sprite = cornerSprite;
				// Corner rotations: top right 0, top left 90, bottom left 180, bottom right 270
				// degrees.
				cornerChildTL.transform.rotation = Quaternion.Euler (0, 0, 90);
				// Placed on the top-left corner of the sprite bounds.
				cornerChildTL.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				// Scaled so the corner is half as wide as the tile. Example: a tile 1 wide and a
				// corner sprite 1 wide give 0.5 on both axes.
				cornerChildTL.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildTL.GetComponent<SpriteRenderer> ().bounds.size.x * 2), transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildTL.GetComponent<SpriteRenderer> ().bounds.size.x * 2), 1);
				// Corners stretch on both axes by lengthMultiplyer, while sides stretch only their
				// depth.
				cornerChildTL.transform.localScale = new Vector3(cornerChildTL.transform.localScale.x * lengthMultiplyer,cornerChildTL.transform.localScale.y * lengthMultiplyer,cornerChildTL.transform.localScale.z);
				cornerChildTL.transform.parent = this.transform;
				cornerChildTL.GetComponent<SpriteRenderer> ().color = _Color;
				// Sorting order comes from the diagonal neighbor.
				cornerChildTL.GetComponent<SpriteRenderer>().sortingOrder = isTopLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;

				// Same stacking as for the sides, using the corner's position.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject cornerChildTL_ = Instantiate(cornerChildTL);
					
					cornerChildTL_.GetComponent<SpriteRenderer>().color = new Color(cornerChildTL.GetComponent<SpriteRenderer>().color.r, cornerChildTL.GetComponent<SpriteRenderer>().color.g, cornerChildTL.GetComponent<SpriteRenderer>().color.b , 1f);
					cornerChildTL_.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
					
					
					cornerChildTL_.transform.parent = this.transform;
					
				}

				// Whole-number check, as for the sides.
				if((int)alphaMultiplyer == alphaMultiplyer){
					cornerChildTL.GetComponent<SpriteRenderer> ().color = new Color(cornerChildTL.GetComponent<SpriteRenderer> ().color.r, cornerChildTL.GetComponent<SpriteRenderer> ().color.g,cornerChildTL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					cornerChildTL.GetComponent<SpriteRenderer> ().color = new Color(cornerChildTL.GetComponent<SpriteRenderer> ().color.r, cornerChildTL.GetComponent<SpriteRenderer> ().color.g,cornerChildTL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}

				}
			
			// Bottom-left corner: needs the bottom-left, left and bottom probes and flags
			// together.
			if (isBottomLeft () && canTransitionBottomLeft && isLeft () && canTransitionLeft && isBottom () && canTransitionBottom) {
				GameObject cornerChildBL = Instantiate (corner);
				cornerChildBL.GetComponent<SpriteRenderer> ().sprite = cornerSprite;
				cornerChildBL.transform.rotation = Quaternion.Euler (0, 0, 180);
				// Placed on the bottom-left corner of the sprite bounds.
				cornerChildBL.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				// Half the tile's width, as for the top-left corner.
				cornerChildBL.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildBL.GetComponent<SpriteRenderer> ().bounds.size.x * 2), transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildBL.GetComponent<SpriteRenderer> ().bounds.size.x * 2), 1);
				cornerChildBL.transform.localScale = new Vector3(cornerChildBL.transform.localScale.x * lengthMultiplyer,cornerChildBL.transform.localScale.y * lengthMultiplyer,cornerChildBL.transform.localScale.z);
				cornerChildBL.transform.parent = this.transform;
				cornerChildBL.GetComponent<SpriteRenderer> ().color = _Color;
				cornerChildBL.GetComponent<SpriteRenderer>().sortingOrder = isBottomLeftInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;

				// Same stacking as for the sides.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject cornerChildBL_ = Instantiate(cornerChildBL);
					
					cornerChildBL_.GetComponent<SpriteRenderer>().color = new Color(cornerChildBL.GetComponent<SpriteRenderer>().color.r, cornerChildBL.GetComponent<SpriteRenderer>().color.g, cornerChildBL.GetComponent<SpriteRenderer>().color.b , 1f);
					cornerChildBL_.transform.position = new Vector3 (transform.position.x - GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
					cornerChildBL_.transform.parent = this.transform;
				}

				// Whole-number check, as for the sides.
				if((int)alphaMultiplyer == alphaMultiplyer){
					cornerChildBL.GetComponent<SpriteRenderer> ().color = new Color(cornerChildBL.GetComponent<SpriteRenderer> ().color.r, cornerChildBL.GetComponent<SpriteRenderer> ().color.g,cornerChildBL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					cornerChildBL.GetComponent<SpriteRenderer> ().color = new Color(cornerChildBL.GetComponent<SpriteRenderer> ().color.r, cornerChildBL.GetComponent<SpriteRenderer> ().color.g,cornerChildBL.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}
			}
			
			
			// Top-right corner: needs the top-right, right and top probes and flags together.
			if (isTopRight () && canTransitionTopRight && isRight () && canTransitionRight && isTop () && canTransitionTop) {
				GameObject cornerChildTR = Instantiate (corner);
				cornerChildTR.GetComponent<SpriteRenderer> ().sprite = cornerSprite;
				cornerChildTR.transform.rotation = Quaternion.Euler (0, 0, 0);
				// Placed on the top-right corner of the sprite bounds, with no rotation.
				cornerChildTR.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				cornerChildTR.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildTR.GetComponent<SpriteRenderer> ().bounds.size.x * 2), transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildTR.GetComponent<SpriteRenderer> ().bounds.size.x * 2), 1);
				cornerChildTR.transform.localScale = new Vector3(cornerChildTR.transform.localScale.x * lengthMultiplyer,cornerChildTR.transform.localScale.y * lengthMultiplyer,cornerChildTR.transform.localScale.z);
				cornerChildTR.transform.parent = this.transform;
				cornerChildTR.GetComponent<SpriteRenderer> ().color = _Color;
				cornerChildTR.GetComponent<SpriteRenderer>().sortingOrder = isTopRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;

				// Same stacking as for the sides.
				for(int i = 1; i < alphaMultiplyer; i++)
				{
					GameObject cornerChildTR_ = Instantiate(cornerChildTR);
					
					cornerChildTR_.GetComponent<SpriteRenderer>().color = new Color(cornerChildTR.GetComponent<SpriteRenderer>().color.r, cornerChildTR.GetComponent<SpriteRenderer>().color.g, cornerChildTR.GetComponent<SpriteRenderer>().color.b , 1f);
					cornerChildTR_.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y + GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
					cornerChildTR_.transform.parent = this.transform;
				}
				// Whole-number check, as for the sides.
				if((int)alphaMultiplyer == alphaMultiplyer){
					cornerChildTR.GetComponent<SpriteRenderer> ().color = new Color(cornerChildTR.GetComponent<SpriteRenderer> ().color.r, cornerChildTR.GetComponent<SpriteRenderer> ().color.g,cornerChildTR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
				}
				else{
					cornerChildTR.GetComponent<SpriteRenderer> ().color = new Color(cornerChildTR.GetComponent<SpriteRenderer> ().color.r, cornerChildTR.GetComponent<SpriteRenderer> ().color.g,cornerChildTR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
				}
				}
			
			// Bottom-right corner: needs the bottom-right, right and bottom probes and flags
			// together.
			if (isBottomRight () && canTransitionBottomRight && isRight () && canTransitionRight && isBottom () && canTransitionBottom) {
				GameObject cornerChildBR = Instantiate (corner);
				cornerChildBR.GetComponent<SpriteRenderer> ().sprite = cornerSprite;
				cornerChildBR.transform.rotation = Quaternion.Euler (0, 0, 270);
				// Placed on the bottom-right corner of the sprite bounds.
				cornerChildBR.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				cornerChildBR.transform.localScale = new Vector3 (transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildBR.GetComponent<SpriteRenderer> ().bounds.size.x * 2), transform.GetComponent<SpriteRenderer> ().bounds.size.x / (cornerChildBR.GetComponent<SpriteRenderer> ().bounds.size.x * 2), 1);
				cornerChildBR.transform.localScale = new Vector3(cornerChildBR.transform.localScale.x * lengthMultiplyer,cornerChildBR.transform.localScale.y * lengthMultiplyer,cornerChildBR.transform.localScale.z);
				cornerChildBR.transform.parent = this.transform;
				cornerChildBR.GetComponent<SpriteRenderer> ().color = _Color;
				cornerChildBR.GetComponent<SpriteRenderer>().sortingOrder = isBottomRightInfo().transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;

			// Same stacking as for the sides.
			for(int i = 1; i < alphaMultiplyer; i++)
			{
				GameObject cornerChildBR_ = Instantiate(cornerChildBR);
				
				cornerChildBR_.GetComponent<SpriteRenderer>().color = new Color(cornerChildBR.GetComponent<SpriteRenderer>().color.r, cornerChildBR.GetComponent<SpriteRenderer>().color.g, cornerChildBR.GetComponent<SpriteRenderer>().color.b , 1f);
				cornerChildBR_.transform.position = new Vector3 (transform.position.x + GetComponent<SpriteRenderer> ().bounds.extents.x, transform.position.y - GetComponent<SpriteRenderer> ().bounds.extents.y, transform.position.z);
				
				
				cornerChildBR_.transform.parent = this.transform;
				
			}
			// Whole-number check, as for the sides.
			if((int)alphaMultiplyer == alphaMultiplyer){
				cornerChildBR.GetComponent<SpriteRenderer> ().color = new Color(cornerChildBR.GetComponent<SpriteRenderer> ().color.r, cornerChildBR.GetComponent<SpriteRenderer> ().color.g,cornerChildBR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer);
			}
			else{
				cornerChildBR.GetComponent<SpriteRenderer> ().color = new Color(cornerChildBR.GetComponent<SpriteRenderer> ().color.r, cornerChildBR.GetComponent<SpriteRenderer> ().color.g,cornerChildBR.GetComponent<SpriteRenderer> ().color.b, alphaMultiplyer - (int)alphaMultiplyer);
			}
				}
}

	}

	/// <summary>
	/// Removes child pieces by direction, matching each child's world position against the tile's
	/// center. Each argument is handled in turn. Pieces are recognized only by position, so any
	/// other child on the same spot is removed too. Destroy takes effect at the end of the frame.
	/// </summary>
	public void DeleteTransition (params string[] DirectionOfTransitions)
	{
		for (int i = 0; i < DirectionOfTransitions.Length; i++) {
			switch (DirectionOfTransitions[i]) {
			case "all":
				// "all" destroys every direct child, and IsChildOf holds for each of them.
				// Destroying while iterating works because Destroy is deferred, which leaves the
				// child list unchanged during the loop.
				foreach (Transform child in gameObject.transform) {
					if (child.gameObject.transform.IsChildOf (gameObject.transform)) {
						Destroy (child.gameObject);
					}
				}
				break;
				
			// Left side pieces sit at the tile's exact y with a smaller x. The exact float
			// comparison separates them from corner pieces, whose y differs. Stacked clones share
			// the same position and are removed as well.
			case "left":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x > gameObject.transform.GetChild(j).transform.position.x)
					{
						if (gameObject.transform.position.y == gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)) {
							Destroy (gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Right side pieces share the tile's exact y and have a greater x.
			case "right":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x < gameObject.transform.GetChild(j).transform.position.x)
					{
						if (gameObject.transform.position.y == gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)) {
							Destroy (gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Top side pieces share the tile's exact x and have a greater y.
			case "top":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x == gameObject.transform.GetChild(j).transform.position.x)
					{
						if (transform.position.y < gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)) {
							Destroy (gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Bottom side pieces share the tile's exact x and have a smaller y.
			case "bottom":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x == gameObject.transform.GetChild(j).transform.position.x)
					{
						if (gameObject.transform.position.y > gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)) {
							Destroy (gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Strictly left of and strictly above the center. This matches top-left corner pieces
			// but not the adjoining side pieces, which each share one coordinate with the center.
			case "topleft":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x > gameObject.transform.GetChild(j).transform.position.x)
					{
						if(transform.position.y < gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)){
							Destroy(gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Strictly right of and above the center, which matches top-right corner pieces only.
			case "topright":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x < gameObject.transform.GetChild(j).transform.position.x)
					{
						if(transform.position.y < gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)){
							Destroy(gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Strictly left of and below the center, which matches bottom-left corner pieces only.
			case "bottomleft":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x > gameObject.transform.GetChild(j).transform.position.x)
					{
						if(transform.position.y > gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)){
							Destroy(gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// Strictly right of and below the center, which matches bottom-right corner pieces
			// only.
			case "bottomright":
				for (int j = 0; j < gameObject.transform.childCount; j++) {
					if(transform.position.x < gameObject.transform.GetChild(j).transform.position.x)
					{
						if(transform.position.y > gameObject.transform.GetChild(j).transform.position.y && gameObject.transform.GetChild(j).gameObject.transform.IsChildOf(gameObject.transform)){
							Destroy(gameObject.transform.GetChild(j).transform.gameObject);
						}
					}
				}
				break;
				
			// An unknown value only logs an error, and later arguments are still processed.
			default:
				Debug.LogError("SmoothTiles2d - Error: Parameters for DeleteTransition are invalid, LOL! Possible parameter values include: 'all' 'left' 'right' 'top' 'bottom' 'topleft' 'topright' 'bottomleft' 'bottomright'");
				break;	
			}
		}
	}

	/// <summary>
	/// With isDynamic set, cycles through three states. When dynamicReset is true it redraws;
	/// otherwise it counts time; once the count passes DynamicUpdateRate/1000 seconds, it clears
	/// the count and requests a redraw for the next frame. Example: 500 gives a redraw about every
	/// half second plus two frames. A rate of 0 still leaves two frames between redraws.
	/// </summary>
	void Update()
	{
		if (isDynamic)
		{
			if (dynamicReset)
			{
				// Clears all pieces and draws again, using the current neighbors and settings.
				UpdateTransitions();
				dynamicReset = false;
			}
			else if (dynamicCounter > DynamicUpdateRate/1000)
			{

				// Resets the count here; the redraw itself happens on the next frame through
				// dynamicReset.
				dynamicCounter = 0;
				dynamicReset = true;
			}
			else
			{
				// Time.deltaTime is in seconds, hence the division by 1000 in the comparison
				// above.
				dynamicCounter += Time.deltaTime;
			}
		}
		
	}
	
	/// <summary>
	/// Unity stores enum fields by index in saved scenes, so inserting or reordering members
	/// changes what saved tiles select. Each member name is a resource name prefix in
	/// DrawTransitions.
	/// </summary>
	public enum Style {
		Basic,
		Exponential,
		Jagged,
		Curvy,
		Bumpy,
	}
	/// <summary>
	/// Selects the 8bit, 16bit or 32bit part of the resource name.
	/// </summary>
	public enum Pixelation {
		_8Bit,
		_16Bit,
		_32Bit,
	}
	/// <summary>
	/// Shadows UnityEngine.FilterMode inside this class. It is used only to select the Point,
	/// Bilinear or Trilinear part of the resource name.
	/// </summary>
	public enum FilterMode {
		Point,
		Bilinear,
		Trilinear,
	}
}
