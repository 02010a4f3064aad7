// Stand-in for the sprite-blasting plug-in: a scene component that says what it would blast.
using System;
using UnityEngine;

namespace Thor
{
    public class SpriteBlaster : MonoBehaviour
    {
        public static SpriteBlaster instance;

        void Awake()
        {
            instance = this;
        }

        public void Blast(Sprite sprite, Matrix4x4 matrix)
        {
            string name = sprite == null ? "null" : sprite.name;
            Console.WriteLine("SpriteBlaster: blasting " + name + " at " + new Vector2(matrix.m03, matrix.m13));
        }
    }
}
