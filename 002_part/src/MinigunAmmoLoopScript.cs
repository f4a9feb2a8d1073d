/*
 * Animates the renderer's main texture each physics step by alternating its horizontal offset
 * between 0 and 0.125.
 */
using UnityEngine;
using System;
    [Serializable]
    public class MinigunAmmoLoopScript : MonoBehaviour
    {
        public int indexV;
        public virtual void FixedUpdate()
        {
            indexV %= 2;
            this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2((float)(indexV * 0.125d), 0f));
            indexV++;
        }
        
        public virtual void Main()
        {
        }
        
    }
