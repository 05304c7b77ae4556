/*
 * Launches a physics object that can be eaten while it stays inside a trigger tagged "GOD". Eating
 * it scores points or costs a life, depending on its kind. A skinny or fatty one that leaves that
 * trigger uneaten costs a life. Static events tell listeners whether something is in the mouth.
 */
using Random = UnityEngine.Random;

using UnityEngine;

public class Sacrifice : MonoBehaviour
{
    public TYPE _type;

    private Rigidbody2D _rb;

    private bool _readyToEat;

    public int _multiplier;

    public delegate void DigestSacrifice(TYPE type);

    public static event DigestSacrifice DigestSacrificeEvent;

    public delegate void OnMouth(bool state);

    public static event OnMouth OnMouthEvent;

    int _kickPower = 50;
    public TYPE Type
    {
        get
        {
            return _type;
        }

        set
        {
            _type = value;
        }
    }

    void Start()
    {

    }

    public void KickOut(float kickPower)
    {
        // The body is fetched here, so KickOut must run before anything else touches _rb.
        _rb = GetComponent<Rigidbody2D>();
        _rb.AddForce(transform.right * kickPower);

        // Destroys the object after 30 seconds even if it never leaves the view.
        Invoke("OnBecameInvisible", 30);
    }

    public void Eat()
    {
        if (_readyToEat)
        {
            HardCodedAudioManager._instance.SwapClips(SFX.SCREAM);        
            HardCodedAudioManager._instance.HardPlay(SFX.SCREAM);

            switch (_type)
            {
                case TYPE.SKINNY:
                case TYPE.FATTY:
                    // Points are the enum value times _multiplier, so a fatty (2) with multiplier
                    // 5 scores 10.
                    GameManager._instance.UpdatePoints((int)_type * _multiplier); 
                    break;
                case TYPE.TOURIST:
                    GameManager._instance.DecrementLifes();
                    break;
                default:
                    break;
            }

            // Clears the mouth state before the object is destroyed.
            OnMouthEvent(false);
            Destroy(gameObject);
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "GOD")
        {
            // Runs on every physics step while overlapping, so the event fires repeatedly.
            _readyToEat = true;
            OnMouthEvent(true); 
        } 
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "GOD")
        {
            _readyToEat = false;
            OnMouthEvent(false);

            // Tourists may leave freely, but losing a skinny or fatty one costs a life.
            switch (_type)
            {
                case TYPE.SKINNY:
                case TYPE.FATTY:
                    GameManager._instance.DecrementLifes();
                    break;
                default:
                    break;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Colidi");
    }

    void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    void Update()
    {

    }
}

public enum TYPE
{
    /// <summary>
    /// The order sets point values: TOURIST 0, SKINNY 1, FATTY 2.
    /// </summary>
    TOURIST, SKINNY, FATTY
}
public enum SFX
{
    CLICK, EAT, SCREAM
}
