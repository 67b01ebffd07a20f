/*
 * Holds a garage car's stats, unlock state, prices, wheel variants and body paint for the garage.
 * The hidden fields are not set in this class; HideInInspector keeps them out of the Inspector
 * while Unity still serializes them. visibleWheels shows one wheel variant at every corner and
 * hides the rest. getPaint and setPaint read and write the colour of the body's material.
 */
using Assets.Source.Vehicles.Components;
using System.Collections.Generic;
using Assets.Source.Utilities;
using UnityEngine;
using System;

namespace Assets.Source.GarageSystem.Components
{
    [Serializable]
    public class GarageCar : MonoBehaviour
    {
        [SerializeField]
        public WheelsAnchors wheelsAnchors;

        public MeshRenderer bodyMeshObject;
        public Transform partsParentTransform;

        [HideInInspector]
        public ushort cruisespeed;

        [HideInInspector]
        public ushort speedDefalutVal;
        [HideInInspector]
        public ushort speedLimitVal;
        [HideInInspector]
        public ushort speed;

        [HideInInspector]
        public ushort handlingDefaultVal;
        [HideInInspector]
        public ushort handlingLimitVal;
        [HideInInspector]
        public ushort handling;

        [HideInInspector]
        public ushort brakingDefaultVal;
        [HideInInspector]
        public ushort brakingLimitVal;
        [HideInInspector]
        public ushort braking;

        [HideInInspector]
        public bool isUnlocked;
        [HideInInspector]
        public uint price;
        [HideInInspector]
        public uint diaprice;

        /// <summary>
        /// The four corner lists are indexed by wheel variant. visibleWheels takes its count from
        /// wheelsFL alone, so the other three lists need at least that many entries.
        /// </summary>
        [HideInInspector]
        public List<GameObject> wheelsFL = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsFR = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsRL = new List<GameObject>();
        [HideInInspector]
        public List<GameObject> wheelsRR = new List<GameObject>();

        public WheelsAnchors getResourceObject()
        {
            return wheelsAnchors;
        }

        /// <summary>
        /// Shows variant index at all four corners and hides the others, clamping an index past the
        /// end to the last variant. With 3 variants and index 5, the index becomes 2, variants 0
        /// and 1 are hidden and 2 is shown.
        /// </summary>
        public void visibleWheels(byte index)
        {
            byte i, wheelsCount = (byte)wheelsFL.Count;
            byte wheelCountLimit = (byte)(wheelsCount - 1);

            if (index > wheelCountLimit)
            {
                index = wheelCountLimit;
            }

            for (i = 0; i < wheelsCount; i++)
            {
                if (i != index)
                {
                    // SetActive is only called when the state would change, so variants already in
                    // the right state are left alone.
                    if (wheelsFL[i].activeSelf)
                    {
                        wheelsFL[i].SetActive(false);
                    }
                    continue;
                }
                if (!wheelsFL[i].activeSelf)
                {
                    wheelsFL[i].SetActive(true);
                }
            }
            for (i = 0; i < wheelsCount; i++)
            {
                if (i != index)
                {
                    if (wheelsFR[i].activeSelf)
                    {
                        wheelsFR[i].SetActive(false);
                    }
                    continue;
                }
                if (!wheelsFR[i].activeSelf)
                {
                    wheelsFR[i].SetActive(true);
                }
            }
            for (i = 0; i < wheelsCount; i++)
            {
                if (i != index)
                {
                    if (wheelsRL[i].activeSelf)
                    {
                        wheelsRL[i].SetActive(false);
                    }
                    continue;
                }
                if (!wheelsRL[i].activeSelf)
                {
                    wheelsRL[i].SetActive(true);
                }
            }
            for (i = 0; i < wheelsCount; i++)
            {
                if (i != index)
                {
                    if (wheelsRR[i].activeSelf)
                    {
                        wheelsRR[i].SetActive(false);
                    }
                    continue;
                }
                if (!wheelsRR[i].activeSelf)
                {
                    wheelsRR[i].SetActive(true);
                }
            }
        }

        public Color getPaint()
        {
            // Renderer.material returns this renderer's own material instance, so reading or
            // changing its colour affects only this car's body.
            return bodyMeshObject.material.color;
        }

        public void setPaint(Color paint)
        {
            // Skips the assignment when the colour is already equal.
            if (bodyMeshObject.material.color != paint)
            {
                bodyMeshObject.material.color = paint;
            }        
        }
    }
}
