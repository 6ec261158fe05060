/*
 * Gives an object a scale pop that eases back: Bounce enlarges the scale, and Update pulls it each
 * frame toward the scale saved in Awake.
 */
using UnityEngine;

public class Bouncing : MonoBehaviour
{
    [SerializeField]
    private float maxBounce;
    [SerializeField]
    private float rescaleSpeed;

    public bool tmpbool = false;
    private Vector3 _savedScale;


    private void  Awake ()
    {
        _savedScale = transform.localScale;
    }
    
    private void Update()
    {
        if (transform.localScale != _savedScale)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, _savedScale, rescaleSpeed * Time.deltaTime);
        }

        // Setting tmpbool triggers one Bounce, then clears itself.
        if (tmpbool)
        {
            Bounce();

            tmpbool = false;
        }
    }

    public void Bounce()
    {
        transform.localScale += new Vector3(0.05f, 0.05f, 0.05f);
    }
}
