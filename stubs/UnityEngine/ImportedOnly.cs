// Stands in for the namespaces src/ imports without using a type from them: TMPro, UnityEngine.AI, UnityEngine.Assertions, UnityEngine.Serialization.
namespace TMPro
{
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : System.Exception
    {
        public AssertionException(string message, string userMessage) : base(message + " " + userMessage) { }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public readonly string oldName;

        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
