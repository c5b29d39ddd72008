/*
 * Defers adds and removes so that the set of updated elements only changes inside Update. Update
 * starts the pending additions, then updates each element, scheduling removal for those that
 * return true. It then ends and drops everything scheduled for removal. An Add made during Update
 * waits for the next call.
 */
using System.Collections.Generic;

public class SafeList
{

    private List<ISafeListElement> elementsToAdd = new List<ISafeListElement>();
    private List<ISafeListElement> elementsToUpdate = new List<ISafeListElement>();
    private List<ISafeListElement> elementsToRemove = new List<ISafeListElement>();

    public void Add(ISafeListElement element)
    {
        elementsToAdd.Add(element);
    }

    public void Remove(ISafeListElement element)
    {
        elementsToRemove.Add(element);
    }

    public void Update()
    {
        for (int i = 0; i < elementsToAdd.Count; i++)
        {
            ISafeListElement adding = elementsToAdd[i];
            adding.Start();
            elementsToUpdate.Add(adding);
        }
        elementsToAdd.Clear();


        foreach (ISafeListElement updating in elementsToUpdate)
        {
            bool result = updating.Update();
            // The Contains check keeps an element that finishes and was also removed explicitly
            // from being ended twice.
            if (result == true && !elementsToRemove.Contains(updating))
                elementsToRemove.Add(updating);
        }

        foreach (ISafeListElement removing in elementsToRemove)
        {
            elementsToUpdate.Remove(removing);
            removing.End();
        }

        elementsToRemove.Clear();
    }
}
