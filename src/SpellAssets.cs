/*
 * Exposes its sprite list through a static instance set on wake; UI_Combat reads entries 0 to 7.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellAssets : MonoBehaviour
{
    public List<Sprite> playerSprites;

    public static SpellAssets Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public Sprite GetItemSprite()
    {
        return playerSprites[0];
    }
}
