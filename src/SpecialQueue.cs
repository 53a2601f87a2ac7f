/*
 * A first-in first-out queue over a linked list that can also remove any element; Dequeue needs
 * Count above zero.
 */
using System.Collections.Generic;

public class SpecialQueue<T>
{
    private LinkedList<T> list = new LinkedList<T>();
 
    public void Enqueue(T t)
    {
        list.AddLast(t);
    }
 
    public T Dequeue()
    {
        var first = list.First.Value;
        list.RemoveFirst();
        return first;
    }
    
    public bool Remove(T t)
    {
        return list.Remove(t);
    }
    
    public int Count => list.Count;
}
