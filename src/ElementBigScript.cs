/*
 * Giant element spawned from the current kit: id 0 picks a random giant and any other id picks
 * entry id-1. If the kit returns nothing, it logs a warning and destroys itself.
 */
using UnityEngine;

public class ElementBigScript : ElementScript
{
    void Start()
    {

    }

    public void InitId(int id)
    {
        if(id == 0)
        {
            elem = GameUtilities.engine.CurrentKit.RandomGiant();
        }
        else
        {
            elem = GameUtilities.engine.CurrentKit.SpecificGiantElement(id - 1);
        }

        if(elem != null)
        {
            InitGraphic();
            InitMetadata();
        }
        else
        {
            Debug.LogWarning("Invalid Giant Element");
            Destroy(gameObject);
        }
    }
}
