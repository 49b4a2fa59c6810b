/*
 * Three callback types for when an animator ends, starts and updates, each receiving that
 * animator.
 */
using UnityEngine;

public delegate void					syvelinOnAnimatorEnd								(syvelinIAnimatorBase sender);
public delegate void					syvelinOnAnimatorStart								(syvelinIAnimatorBase sender);
public delegate void					syvelinOnAnimatorUpdate								(syvelinIAnimatorBase sender);
