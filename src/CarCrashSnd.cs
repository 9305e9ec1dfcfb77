/*
 * Plays crash, skid and nitro sounds for the car on its parent object. Start adds three
 * AudioSources to this object, each with a 50-unit linear rolloff. Repeated playTireSnd calls keep
 * the skid going by refilling a short timer; Update fades the skid up and stops it when the timer
 * runs out. The nitro sound follows _car.nitroUsing and switches to the stop clip when nitro ends.
 * With Globals.soundEnabled off, the crash and skid calls stop their sounds instead of playing
 * them.
 */
using UnityEngine;

public class CarCrashSnd : MonoBehaviour 
{
	public AudioClip crashSndLO;
	public AudioClip crashSndHI;
	public AudioClip Skid;

    public AudioClip nitroSnd;
    public AudioClip nitroStop;

	protected AudioSource AS_crash;
	protected AudioSource AS_skid;
    protected AudioSource AS_nitro;
	
	protected float skidTimer = 0;
	protected float skidVol = 0;

    protected MCar _car;

    void Start()
    {
        _car = transform.parent.GetComponent<MCar>();
        AS_crash = this.gameObject.AddComponent<AudioSource>();
        AS_skid = this.gameObject.AddComponent<AudioSource>();
        AS_nitro = this.gameObject.AddComponent<AudioSource>();

        AS_crash.maxDistance = AS_skid.maxDistance = AS_nitro.maxDistance = 50;
        AS_crash.rolloffMode = AS_skid.rolloffMode = AS_nitro.rolloffMode = AudioRolloffMode.Linear;

        AS_skid.clip = Skid;
        AS_nitro.clip = nitroSnd;

        AS_nitro.volume = 0.3f;
    }

    void Update()
    {
        // The timer only counts down while the car is grounded, so a skid in the air plays on
        // until landing. skidVol is never lowered, so once it reaches 0.5 later skids start at
        // 0.5.
        if ((AS_skid.isPlaying) && (_car.isGrounded()))
        {
            if (skidVol < 0.5f)
            {
                skidVol += Time.deltaTime;
                if (skidVol > 0.5f)
                    skidVol = 0.5f;
            }
            AS_skid.volume = skidVol;

            skidTimer -= Time.deltaTime;
            if (skidTimer <= 0)
            {
                AS_skid.Stop();
            }
        }

        if (_car)
        {
            if (_car.nitroUsing > 0)
            {
                if (!AS_nitro.isPlaying)
                {
                    AS_nitro.clip = nitroSnd;
                    AS_nitro.Play();
                }
            }
            else
            {
                if (AS_nitro.isPlaying)
                {
                    // Checking the clip makes the stop sound play once instead of restarting every
                    // frame.
                    if (AS_nitro.clip != nitroStop)
                    {
                        AS_nitro.Stop();
                        AS_nitro.clip = nitroStop;
                        AS_nitro.Play();
                    }
                }
            }
        }
    }

	public void playCrashSnd(float vol)
	{
		if(Globals.soundEnabled)
		{
			if(!AS_crash.isPlaying)
			{
				// Example: vol 30 gives the low clip at 0.5 + 0.5 = 1.0, while vol 60 gives the
				// high clip at 0.4 + 0.5 = 0.9.
				if(vol <= 30)
				{
					AS_crash.clip = crashSndLO;
					AS_crash.volume = 0.5f +(vol / 60f);
					AS_crash.Play();
				}
				else
				{
					AS_crash.clip = crashSndHI;
					AS_crash.volume = 0.4f + ((vol - 30f) / 60f);
					AS_crash.Play();
				}
			}
		}
		else
		{
			if(AS_crash.isPlaying)
			{
				AS_crash.Stop();
			}
		}

	}
	public void playTireSnd()
	{
		if(Globals.soundEnabled)
		{
			// Each call gives the skid another 0.1 s before Update stops it.
			skidTimer = 0.1f;
			if (!AS_skid.isPlaying)
			{
				AS_skid.clip = Skid;
				AS_skid.volume = 0.2f;
				AS_skid.Play();
				
			}
		}
		else
		{
			if(AS_skid.isPlaying)
			{
				AS_skid.Stop();
			}
		}
	}

    public void playNitroEmpty()
    {
        AS_nitro.PlayOneShot(nitroStop);
    }
}
