/*
 * Animates the renderer's main texture each physics step, cycling its vertical offset through 0,
 * -0.125, -0.25, -0.375 and -0.5.
 */
using UnityEngine;
using System;
    [Serializable]
    public class MinigunBarrelLoopScript : MonoBehaviour
    {
        public int indexV;
        public virtual void FixedUpdate()
        {
            indexV %= 5;
            this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, (float)(indexV * -0.125d)));
            indexV++;
        }
        
        public virtual void Main()
        {
        }
        
    }
