/*
 * Keeps a single score in a static field, shared without any instance.
 */
using UnityEngine;

public class Cache
{
    public static int score;
}
