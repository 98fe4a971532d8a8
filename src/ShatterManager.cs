using System.Collections;
using UnityEngine;

/// <summary>
/// Breaks a sprite into a grid of pieces that fly apart and fade out; the sprite's own renderer is
/// switched off.
/// </summary>
public class ShatterManager : MonoBehaviour {
    private const int DEFAULT_PIECES_PER_SIDE = 3;

    public void Shatter(GameObject go, float time) {
        Shatter(go, time, DEFAULT_PIECES_PER_SIDE);
    }

    /// <summary>
    /// Each piece moves away from the sprite's pivot at its own offset per second, so the outer
    /// pieces fly fastest, and is destroyed after time seconds.
    /// </summary>
    public void Shatter(GameObject go, float time, int piecesPerSide) {
        SpriteRenderer body = go.GetComponent<SpriteRenderer>();
        body.enabled = false;
        Sprite sprite = body.sprite;
        if (sprite == null) {
            return;
        }
        float width = sprite.rect.width / piecesPerSide;
        float height = sprite.rect.height / piecesPerSide;
        for (int i = 0; i < piecesPerSide; i++) {
            for (int j = 0; j < piecesPerSide; j++) {
                GameObject piece = new GameObject("ShatterPiece");
                SpriteRenderer pieceRenderer = piece.AddComponent<SpriteRenderer>();
                pieceRenderer.sprite = Sprite.Create(sprite.texture,
                    new Rect(sprite.rect.x + i * width, sprite.rect.y + j * height, width, height),
                    new Vector2(0.5f, 0.5f), sprite.pixelsPerUnit);
                pieceRenderer.color = body.color;
                pieceRenderer.sortingOrder = body.sortingOrder;
                Vector3 offset = Vector3.Scale(go.transform.lossyScale, new Vector3(
                    ((i + 0.5f) * width - sprite.pivot.x) / sprite.pixelsPerUnit,
                    ((j + 0.5f) * height - sprite.pivot.y) / sprite.pixelsPerUnit, 0f));
                piece.transform.position = go.transform.position + offset;
                piece.transform.localScale = go.transform.lossyScale;
                StartCoroutine(FlyApart(pieceRenderer, offset, time));
            }
        }
    }

    private IEnumerator FlyApart(SpriteRenderer piece, Vector3 velocity, float time) {
        Color color = piece.color;
        for (float t = 0f; t < time; t += Time.deltaTime) {
            piece.transform.position += velocity * Time.deltaTime;
            piece.color = new Color(color.r, color.g, color.b, color.a * (1f - t / time));
            yield return null;
        }
        Destroy(piece.gameObject);
    }
}
