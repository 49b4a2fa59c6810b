/*
 * Internal sound format enum with a single member, S16N.
 */
using UnityEngine;

enum SoundType {
    S16N
}
