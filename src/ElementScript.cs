/*
 * Scenery prop spawned from the current kit according to its type. InitId picks a random prop (id
 * 0) or a specific one (entry id-1), then sets up its graphic and metadata. For moving props it
 * also starts a coroutine that offsets the prop by lane and slides it sideways. FallbackCollision
 * does nothing for props.
 */
using UnityEngine;
using System.Collections;

public class ElementScript : SpawnObject
{
  public float elementScale;
  public PropType type;

  public int elementId;

  void Start()
  {
    StartCoroutine(CheckCollision(true));
  }

  public void InitId(int id)
  {
    if(id == 0)
    {
      switch(type)
      {
        // Any type other than PropLarge or PropMoving uses small props; PropLarge with id 0 draws
        // from the large set through RandomPropMedium.
        default: elem = GameUtilities.engine.CurrentKit.RandomPropSmall(); break;
        case PropType.PropLarge: elem = GameUtilities.engine.CurrentKit.RandomPropMedium(); break;
        case PropType.PropMoving:
        {
          elem = GameUtilities.engine.CurrentKit.RandomPropMoving();
          moving = true;
          // Only the random path marks a moving prop as a side element.
          sideElement = true;
        }
        break;
      }
    }
    else
    {
      switch(type)
      {
        default: elem = GameUtilities.engine.CurrentKit.SpecificPropSmall(id - 1); break;
        case PropType.PropLarge: elem = GameUtilities.engine.CurrentKit.SpecificPropLarge(id - 1); break;
        case PropType.PropMoving:
          elem = GameUtilities.engine.CurrentKit.SpecificPropMoving(id - 1);
          moving = true;
          break;
      }
    }

    if(elem != null)
    {
      InitGraphic();
      InitMetadata();
      elementId = id;

      if(moving)
      {
        StartCoroutine(MoveElement());
      }
    }
    else
    {
      Debug.LogWarning("Invalid prop!");
      Destroy(gameObject);
    }
  }

  public override void FallbackCollision()
  {
      return;
  }

  IEnumerator MoveElement()
  {
    // Adding 0.6 and truncating gives the lane, which is then centred on 3: track 3 gives 0, and
    // track 5.5 gives 6 - 3 = 3.
    int pos = (int) (trackPosition + 0.6f) - 3;
    int absPos = Mathf.Abs(pos);
    // The starting shift grows with distance from the centre lane: absPos 2 gives x = 3*20 - 30 =
    // 30, y = 8, z = 22, all times 0.58, with the sign of x set by movingUp.
    transform.Translate(new Vector3(((absPos + 1) * 20f - absPos * 15) * (movingUp ? -1 : 1), absPos * 4, absPos * 11) * 0.58f);
    while(true)
    {
      if(Time.timeScale > 0f)
      {
        // Drifts opposite to the initial x shift at horizontalFactor units per second, and stops
        // while timeScale is 0.
        transform.Translate(new Vector3((movingUp ? 1 : -1) * Time.deltaTime * elem.horizontalFactor, 0f, 0f));
      }
      yield return null;
    }
  }
}
