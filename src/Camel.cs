/*
 * Shows the off-balance camel image for two seconds, mirrored by the scale passed in, then
 * switches back to the balanced image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


    public class Camel: MonoBehaviour
    {
        [SerializeField] private Image camelBalanced;
        [SerializeField] private Image camelNotBalanced;
        public void ChangeSprite(int i)
        {
            StartCoroutine(TimeToChange(i));
        }

        private IEnumerator TimeToChange(int i)
        {
            camelNotBalanced.gameObject.SetActive(true);
            camelBalanced.gameObject.SetActive(false);
            // The x scale is the argument itself, so 1 keeps the image as drawn and -1 flips it
            // horizontally.
            camelNotBalanced.transform.localScale = new Vector3(i, 1, 1);
            yield return new WaitForSeconds(2);
            camelBalanced.gameObject.SetActive(true);
            camelNotBalanced.gameObject.SetActive(false);
        }
    }
