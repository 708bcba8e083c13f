/*
 * Removes the object this component sits on whenever destroyEvent is called.
 */
using UnityEngine;

public class DestroyEvent_HeroKnight : MonoBehaviour
{
    public void destroyEvent(){
        Destroy(gameObject);
    }
}
