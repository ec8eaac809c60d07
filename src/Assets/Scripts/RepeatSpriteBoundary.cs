/*
 * Tiles this object's sprite downward in a column of child copies sized to its world height, then
 * hides its own renderer so only the copies show.
 */
using UnityEngine;

#region RequireComponent
#endregion
#region Serialize
#endregion
[RequireComponent(typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour
{

    #region Fields
    private SpriteRenderer sprite;
    #endregion

    #region UnityCallbacks
    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();

        // Unscaled sprite size, used as the spacing: world height 6 at scale 2 gives 3.
        Vector2 spriteSize = new Vector2((sprite.bounds.size.x / transform.localScale.x),
            (sprite.bounds.size.y / transform.localScale.y));

        GameObject spriteContainer = new GameObject();

        SpriteRenderer spriteRendererContainer = spriteContainer.AddComponent<SpriteRenderer>();
        spriteContainer.transform.position = transform.position;
        spriteRendererContainer.sprite = sprite.sprite;

        // The rounded world height sets the copy count: height 6 gives clones at i 1 to 5, 3 units
        // apart, plus the container, for six tiles.
        var totalHeight = Mathf.Round(sprite.bounds.size.y);

        for (var i = 1; i < totalHeight; i++)
        {
            var spriteChild = Instantiate(spriteContainer);

            spriteChild.transform.position = transform.position - new Vector3(0, spriteSize.y, 0) * i;
            spriteChild.transform.parent = transform;
        }

        spriteContainer.transform.parent = transform;
        sprite.enabled = false;
        Debug.Log("child");
    }
    #endregion

    #region Methods

    #endregion
}
