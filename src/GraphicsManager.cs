/*
 * Drives the main camera's orthographic zoom from a tile pixel size saved in PlayerPrefs. Start
 * loads that size, applies it and derives the orthographic bounds; while playing or editing, mouse
 * scroll shifts the size, which is clamped, applied, saved and reported to the current level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GraphicsManager : MonoBehaviour {

  private Camera gameCamera;
  private float maxOrthogonalSize;
  private float minOrthogonalSize;
  public float gameZoomSpeed;

  public int minTileSize;
  public int maxTileSize;

  // Use this for initialization
  void Start () {
    gameCamera = Camera.main;
    int currentTileSize = PlayerPrefs.GetInt(PlayerSettingsPrefsConstants.TILE_PXL_SIZE_KEY, PlayerSettingsPrefsConstants.TILE_PXL_SIZE_DEFAULT);
    if (currentTileSize == 0) {
      PlayerPrefs.SetInt(PlayerSettingsPrefsConstants.TILE_PXL_SIZE_KEY, PlayerSettingsPrefsConstants.TILE_PXL_SIZE_DEFAULT); 
      currentTileSize = PlayerSettingsPrefsConstants.TILE_PXL_SIZE_DEFAULT;
    }
    SetUpCamera(currentTileSize);
    // The smallest tile size gives the largest orthographic size, so these two bound every value
    // SetUpCamera yields within the clamp.
    maxOrthogonalSize = GetPixelPerfectSize(minTileSize);
    minOrthogonalSize = GetPixelPerfectSize(maxTileSize);
  }
	
	// Update is called once per frame
	void Update () {
    if (Input.mouseScrollDelta.y != 0) {
      if (GameManager.instance.stateInputHandler.GetCurrentGameState().Equals(GameState.InGame) ||
          GameManager.instance.stateInputHandler.GetCurrentGameState().Equals(GameState.InGameNeedsTarget) || GameManager.instance.inEditorMode) {
        // Scrolling up gives a negative step, which zooms in; the cast truncates, so a scroll
        // times speed below 1 changes nothing.
        int zoomIncrement = (int)(-1 * Input.mouseScrollDelta.y * gameZoomSpeed);
        int currentTiledSize = PlayerPrefs.GetInt(PlayerSettingsPrefsConstants.TILE_PXL_SIZE_KEY, PlayerSettingsPrefsConstants.TILE_PXL_SIZE_DEFAULT);
        SetCameraDistance(currentTiledSize + zoomIncrement);
        GameManager.instance.GetCurrentLevel().InformCameraZoom();
      }
    }
	}

  /// <summary>
  /// True if either tile is visible; a null tile is ignored and two nulls give false.
  /// </summary>
  public static bool ShouldDisplayAnimationAndWait(Tile from, Tile to = null) {
    if ((from == null) && (to == null)) {
      return false;
    }

    if (from == null) {
      return (to.visibleState == TileVisibilityState.VISIBLE);
    }
    if (to == null) {
      return (from.visibleState == TileVisibilityState.VISIBLE);
    }

    return ((from.visibleState == TileVisibilityState.VISIBLE) ||
                 (to.visibleState == TileVisibilityState.VISIBLE));
  }

  public float GetNormalizedZoom() {
    // Gives 0 at the widest zoom and 1 at the closest; e.g. bounds 10 and 5 with size 7.5 give
    // 0.5.
    return (maxOrthogonalSize - gameCamera.orthographicSize) / (maxOrthogonalSize - minOrthogonalSize);
  }

  public float GetOrthogonalScale() {
    if (gameCamera == null) {
      return 0;
    }
    return gameCamera.orthographicSize - minOrthogonalSize;
  }

  public float GetCameraDistance() {
    return ReverseSetUpCamera();
  }

  public void SetCameraDistance(float floatValue) {
    int value = Mathf.RoundToInt(floatValue);
    if (value < minTileSize) {
      value = minTileSize;
    } else if (value > maxTileSize) {
      value = maxTileSize;
    }

    SetUpCamera(value);
    PlayerPrefs.SetInt(PlayerSettingsPrefsConstants.TILE_PXL_SIZE_KEY, value);
    PlayerPrefs.Save();

  }

  private int ReverseSetUpCamera() {
    // Inverts SetUpCamera with rounding, so GetCameraDistance reads on the same scale
    // SetCameraDistance takes.
    return maxTileSize + minTileSize - ReversePixelPerfect(gameCamera.orthographicSize);
  }

  private void SetUpCamera(int size) {
    // Mirrors the size within the range: with min 16 and max 64, 16 becomes 64 and 64 becomes 16,
    // so a larger value widens the view.
    int tileSize = maxTileSize + minTileSize - size;
    gameCamera.orthographicSize = GetPixelPerfectSize(tileSize);
  }

  public void Zoom(float duration,float percentagePerFiftyMiliseconds) {
    StartCoroutine(ZoomCoroutine(duration, percentagePerFiftyMiliseconds));
  }

  IEnumerator ZoomCoroutine(float duration, float percentagePerFiftyMiliseconds) {
    float currentDuration = 0;
    while (currentDuration < duration) {
      // Each 0.03 s step multiplies the size by the factor, with no clamp and no save; a factor
      // above 1 zooms out.
      currentDuration = currentDuration + 0.03f;
      gameCamera.orthographicSize = gameCamera.orthographicSize * percentagePerFiftyMiliseconds;
      yield return new WaitForSeconds(0.03f);
    }
    
  }

  private float GetPixelPerfectSize(int tileSize) {
    // Orthographic size is half the view height in world units, so each unit spans tileSize
    // pixels; 1080 pixels and 54 give 10.
    return (Screen.height / (2f * tileSize));
  }

  private int ReversePixelPerfect(float pixelPerfectSize) {
    return Mathf.RoundToInt(Screen.height / (pixelPerfectSize * 2));
  }

}
