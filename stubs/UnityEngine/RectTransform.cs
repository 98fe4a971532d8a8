// Stands in for Unity's RectTransform: a Transform whose rectangle is laid out in its parent's by anchors, size and pivot.
namespace UnityEngine
{
    /// <summary>
    /// The rect's size is sizeDelta plus the anchors' share of the parent rect's size, and its pivot
    /// sits at anchoredPosition from the anchors' reference point (localPosition holds the result).
    /// Changing anchors or pivot keeps anchoredPosition, as in Unity.
    /// </summary>
    public class RectTransform : Transform
    {
        public enum Edge { Left, Right, Top, Bottom }

        private Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        private Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        private Vector2 pivotValue = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { Vector2 position = anchoredPosition; anchorMinValue = value; anchoredPosition = position; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { Vector2 position = anchoredPosition; anchorMaxValue = value; anchoredPosition = position; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { Vector2 position = anchoredPosition; pivotValue = value; anchoredPosition = position; }
        }

        public Rect rect
        {
            get
            {
                Rect parentRect = ParentRect();
                float width = sizeDelta.x + parentRect.width * (anchorMaxValue.x - anchorMinValue.x);
                float height = sizeDelta.y + parentRect.height * (anchorMaxValue.y - anchorMinValue.y);
                return new Rect(-pivotValue.x * width, -pivotValue.y * height, width, height);
            }
        }

        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                return new Vector2(localPosition.x - reference.x, localPosition.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(reference.x + value.x, reference.y + value.y, localPosition.z);
            }
        }

        /// <summary>The lower left corner's offset from the lower left anchor.</summary>
        public Vector2 offsetMin
        {
            get
            {
                Vector2 position = anchoredPosition;
                return new Vector2(position.x - sizeDelta.x * pivotValue.x, position.y - sizeDelta.y * pivotValue.y);
            }
            set
            {
                Vector2 current = offsetMin;
                Vector2 position = anchoredPosition;
                float dx = value.x - current.x, dy = value.y - current.y;
                sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
                anchoredPosition = new Vector2(position.x + dx * (1f - pivotValue.x), position.y + dy * (1f - pivotValue.y));
            }
        }

        /// <summary>The upper right corner's offset from the upper right anchor.</summary>
        public Vector2 offsetMax
        {
            get
            {
                Vector2 position = anchoredPosition;
                return new Vector2(position.x + sizeDelta.x * (1f - pivotValue.x), position.y + sizeDelta.y * (1f - pivotValue.y));
            }
            set
            {
                Vector2 current = offsetMax;
                Vector2 position = anchoredPosition;
                float dx = value.x - current.x, dy = value.y - current.y;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                anchoredPosition = new Vector2(position.x + dx * pivotValue.x, position.y + dy * pivotValue.y);
            }
        }

        /// <summary>Anchors the rect to one edge of the parent, inset from it, with the given size along that axis.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool vertical = edge == Edge.Top || edge == Edge.Bottom;
            bool far = edge == Edge.Top || edge == Edge.Right;
            float anchor = far ? 1f : 0f;
            Vector2 position = anchoredPosition;
            float pivotOnAxis = vertical ? pivotValue.y : pivotValue.x;
            float along = far ? -inset - size * (1f - pivotOnAxis) : inset + size * pivotOnAxis;
            if (vertical)
            {
                anchorMinValue.y = anchorMaxValue.y = anchor;
                sizeDelta.y = size;
                position.y = along;
            }
            else
            {
                anchorMinValue.x = anchorMaxValue.x = anchor;
                sizeDelta.x = size;
                position.x = along;
            }
            anchoredPosition = position;
        }

        /// <summary>Fills the array with the rect's corners in world space: lower left, upper left, upper right, lower right.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        private Rect ParentRect()
        {
            RectTransform parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.rect : new Rect(0f, 0f, 0f, 0f);
        }

        /// <summary>The point of the parent rect that the anchors and pivot pick, in the parent's space.</summary>
        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float fx = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x;
            float fy = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y;
            return new Vector2(p.x + p.width * fx, p.y + p.height * fy);
        }
    }
}
