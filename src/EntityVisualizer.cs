/*
 * Shows an entity as sprites in a list of UI sockets, one socket per part index, and Awake hides
 * all of them at start. BuildVisuals chooses each part's sprite by side and status. Socket.Set
 * then resizes and re-pivots the image to match the sprite. ShowHit flashes every socket red and
 * fades back to white over half a second, while ShowMiss only waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

[System.Serializable]
public class Socket
{
    public string Name = "Socket";
    public Transform pivot;
    public Image image;
    public bool occupied;
    public Vector2 spritePivot;
    public void Show()
    {
        image.enabled = true;
    }

    public void Hide()
    {
        image.enabled = false;
    }

    /// <summary>
    /// Clears the sprite, hides the image and restores a white tint.
    /// </summary>
    public void Reset()
    {
        occupied = false;
        image.sprite = null;
        Hide();
        Tint(Color.white);
    }

    public void Tint(Color color)
    {
        image.color = color;
    }

    public void Set(Sprite sprite)
    {
        if (sprite != null)
        {
            image.sprite = sprite;
            // The sprite pivot is in pixels, but RectTransform.pivot takes a 0..1 fraction of the
            // rect. A pivot of (32, 16) on a 64 by 64 sprite becomes (0.5, 0.25). SetNativeSize
            // then matches the image to the sprite's pixel size.
            spritePivot = sprite.pivot;
            spritePivot.x /= sprite.rect.width;
            spritePivot.y /= sprite.rect.height;
            image.rectTransform.pivot = spritePivot;
            image.SetNativeSize();
            Show();
        }
        else
        {
            Debug.LogWarning("No Sprite defined!");
            Hide();
        }
    }
}

public class EntityVisualizer : MonoBehaviour
{
    public List<Socket> sockets;

    public void Hide()
    {
        for (int x = 0; x < sockets.Count; x++)
        {
            sockets[x].Hide();
        }
    }

    public void Awake()
    {
        Hide();
    }

    /// <summary>
    /// Player parts always use the player sprite; enemy parts switch to the damaged sprite once
    /// they are Dead. An empty slot hides its socket.
    /// </summary>
    public void BuildVisuals(Entity entity, bool player)
    {
        // Socket x shows part x, so there must be at least as many sockets as parts.
        for(int x = 0; x < entity.parts.Count; x++)
        {
            if (entity.parts[x] == null)
            {
                sockets[x].Hide();
            }
            else if (player)
            {
                sockets[x].Set(entity.parts[x].definition.playerSprite);
            }
            else if(entity.parts[x].status == Status.Dead)
            {
                sockets[x].Set(entity.parts[x].definition.enemyDamagedSprite);
            }
            else
            {
                sockets[x].Set(entity.parts[x].definition.enemySprite);
            }
        }
    }

    public void TintSocket(Color color, int socket)
    {
        // Indexes past the last socket are ignored.
        if(socket < sockets.Count)
        {
            sockets[socket].Tint(color);
        }
    }

    public void TintAll(Color color)
    {
        for (int x = 0; x < sockets.Count; x++)
        {
            sockets[x].Tint(color);
        }
    }

    public void ShowHit(int damage)
    {
        StartCoroutine(AnimateHit());
    }

    IEnumerator AnimateHit()
    {
        float duration = 0.5f;
        TintAll(Color.red);
        float t = 0f;
        while(t < 1f)
        {
            TintAll(Color.Lerp(Color.red, Color.white, t));
            yield return null;
            // t grows by deltaTime / 0.5 each frame, so the fade lasts about half a second, around
            // 30 frames at 60 fps. The loop ends with t just under 1, and the tint after it lands
            // on exact white.
            t += Time.deltaTime / duration;
        }
        TintAll(Color.white);
    }

    public void ShowMiss()
    {
        StartCoroutine(AnimateMiss());
    }

    IEnumerator AnimateMiss()
    {
        yield return new WaitForSeconds(0.5f);
    }
}
