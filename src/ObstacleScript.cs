using UnityEngine;

public class ObstacleScript : SpawnObject
{
    public bool crouchable;
    public bool afterHit;
    public bool stopAfterhit;

    /// <summary>
    /// Id 0 picks a random element and id n element n-1, from the moving set when moving and
    /// from the small front set otherwise.
    /// </summary>
    public void initId(int id)
    {
        Kit kit = GameUtilities.engine.CurrentKit;
        if (moving)
            elem = id == 0 ? kit.RandomMovingObstacle() : kit.SpecificMovingObstacle(id - 1);
        else
            elem = id == 0 ? kit.RandomSmallObstacle() : kit.SpecificSmallObstacle(id - 1, 1);

        if (elem == null)
        {
            Debug.LogWarning("Invalid obstacle!");
            Destroy(gameObject);
            return;
        }
        stopAfterhit = elem.stopAfterHit;
        InitGraphic();
        InitMetadata();
    }
}
