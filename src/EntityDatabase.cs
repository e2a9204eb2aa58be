/*
 * Singleton that indexes the Inspector-set Entity templates by id in Awake and hands out copies
 * through CreateEntity, so each caller gets its own parts. Duplicate ids keep the first entry and
 * log a warning; null entries are logged and skipped. An unknown id logs an error and returns
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityDatabase : MonoBehaviour
{
    public List<Entity> definitions;
    private Dictionary<EntityID, Entity> database;
    public static EntityDatabase instance { get; private set; }

    /// <summary>
    /// Depends on Awake having built the dictionary first.
    /// </summary>
    public Entity CreateEntity(EntityID id)
    {
        if (database.ContainsKey(id))
        {
            return new Entity(database[id]);
        }
        Debug.LogError("Failed to locate definition for " + id.ToString() + " reference is not valid ");
        return null;
    }

    private void Awake()
    {
        Debug.Log("Initializing Entity Database");
        // The first instance to wake becomes the singleton; later ones log an error and destroy
        // this component.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogError("Only one instance may exist");
            Destroy(this);
        }
        CompileDatabase();
    }

    private void CompileDatabase()
    {
        database = new Dictionary<EntityID, Entity>();
        if (definitions == null)
        {
            Debug.LogError("No Entity Definitions Defined!");
            return;
        }
        for (int x = 0; x < definitions.Count; x++)
        {
            if (definitions[x] != null)
            {
                // If entries 0 and 3 share an id, entry 0 is kept and entry 3 is discarded.
                if (!database.ContainsKey(definitions[x].id))
                {
                    database.Add(definitions[x].id, definitions[x]);
                }
                else
                {
                    Debug.LogWarning("Discarding entry " + x + " already contains ID " + definitions[x].id.ToString());
                }
            }
            else
            {
                Debug.LogError("Invalid entry in Entity database at index " + x);
            }
        }
    }
}
