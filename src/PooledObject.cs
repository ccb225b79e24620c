/*
 * Marks a spawned GameObject with the ZSimpleObjectPool that created it, so returns can be
 * checked.
 */
using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public ZSimpleObjectPool pool;
}
