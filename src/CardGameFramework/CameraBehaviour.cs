/*
 * Shakes the object's transform, normally a camera, whenever the card logic raises its
 * invalid-move event. The handler is attached in OnEnable and removed in OnDisable.
 * StartShakeEffect nudges the position by random offsets each frame for shakeDuration seconds,
 * then puts it back where it started.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CardGameFramework;

namespace CardGameFramework
{
    public class CameraBehaviour : MonoBehaviour
    {
        public float shakeDuration;
        /// <summary>
        /// Bounds for each random offset, which is then scaled by 0.1: with (-1, 1), every frame
        /// moves up to 0.1 units on x and y.
        /// </summary>
        public Vector2 ShakeRange;

        private void OnEnable()
        {
            CardGamelogic.InValidMoveEvent += CardGamelogic_InValidMoveEvent;
        }

        private void OnDisable()
        {
            CardGamelogic.InValidMoveEvent -= CardGamelogic_InValidMoveEvent;
            // Clears the flag so that ShakeEffect is not blocked after the component is enabled
            // again.
            isShaking = false;
        }

        void CardGamelogic_InValidMoveEvent(CardGamelogic cgl)
        {
            ShakeEffect();
        }

        bool isShaking;

        /// <summary>
        /// No second shake starts while one runs: it would take the shaken position as its start.
        /// </summary>
        public void ShakeEffect()
        {
            if (!isShaking)
                StartCoroutine(StartShakeEffect());
        }

        IEnumerator StartShakeEffect()
        {
            isShaking = true;
            float time = Time.time;
            float dif = Time.time - time;
            var initPos = transform.position;
            // The offsets add up frame after frame instead of swinging around initPos. Because dif
            // starts at 0, the loop runs at least once even when shakeDuration is 0.
            while (dif <= shakeDuration)
            {
                transform.position += new Vector3(UnityEngine.Random.Range(ShakeRange.x, ShakeRange.y) * 0.1f, UnityEngine.Random.Range(ShakeRange.x, ShakeRange.y) * 0.1f, 0);
                dif = Time.time - time;
                yield return null;
            }
            transform.position = initPos;
            isShaking = false;
        }
    }
}
