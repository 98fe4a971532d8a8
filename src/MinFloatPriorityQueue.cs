using System.Collections.Generic;

/// <summary>
/// Dequeues the item with the smallest priority first.
/// </summary>
public class MinFloatPriorityQueue<T>
{
    private PriorityQueue<T, float> queue = new PriorityQueue<T, float>();

    public void Enqueue(T item, float priority)
    {
        queue.Enqueue(item, priority);
    }

    public T Dequeue()
    {
        return queue.Dequeue();
    }

    public bool IsEmpty()
    {
        return queue.Count == 0;
    }
}
