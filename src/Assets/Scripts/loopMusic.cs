/*
 * Schedules back-to-back music clips on the audio DSP clock. mStart waits out any level
 * deserialization, resets the four sources and sets running. While running, Update queues the
 * current source whenever nextEventTime is under 5 seconds away. It then advances that time by the
 * clip length and picks the next source through nextclip. Stop fades every source out and halts
 * them.
 */
using System.Collections;

[System.Serializable]
public class loopMusic : UnityEngine.MonoBehaviour {

	public UnityEngine.AudioSource baseA;
	public UnityEngine.AudioSource baseB;
	public UnityEngine.AudioSource base01;
	public UnityEngine.AudioSource base02;

	private UnityEngine.AudioSource currentSource;	
	private UnityEngine.AudioSource nextSource;
	private int loopTime;
	private double nextEventTime;

	[DoNotSerialize] public bool running = false;
	private float overlap = 0;
	private float overlapSamples = 10;
	private bool firstTrack = true;

	public virtual IEnumerator mStart() {
		if (running) yield break;
		while (LevelSerializer.IsDeserializing)
			yield return null;

		baseA.volume = 1;
		baseB.volume = 1;
		base01.volume = 1;
		base02.volume = 1;
		baseA.Stop();
		baseB.Stop();
		base01.Stop();
		base02.Stop();
		currentSource = baseA;
		// Casting Range(2.1, 4) to int gives 2 or 3 (4 only if Range returns its maximum exactly);
		// even picks baseA and odd picks baseB.
		loopTime = (int)UnityEngine.Random.Range (2.1f,4);
		if (loopTime % 2 == 0)
			currentSource = baseA;
		else
			currentSource = baseB;
		// The first clip starts one second after now on the DSP clock.
		nextEventTime = UnityEngine.AudioSettings.dspTime + 1;
		running = true;
	}

	public virtual IEnumerator Stop() {
		running = false;
		
		float mTime = 0;
		// Volume falls at 1.5 per second for at most 0.8 s, so from 1 it reaches 0 after about
		// 0.67 s and the loop ends early.
		while (mTime < 0.8f && baseA.volume > 0) {
			baseA.volume -= UnityEngine.Time.deltaTime * 1.5f;
			baseB.volume -= UnityEngine.Time.deltaTime * 1.5f;
			base01.volume -= UnityEngine.Time.deltaTime * 1.5f;
			base02.volume -= UnityEngine.Time.deltaTime * 1.5f;
			mTime += UnityEngine.Time.deltaTime;
			yield return null;
		}
		
		currentSource.Stop();
		nextSource.Stop();
		baseA.Stop();
		baseB.Stop();
		base01.Stop();
		base02.Stop();
	}

	public virtual void Update()  {
		if (!running) return;
		
		double _time = UnityEngine.AudioSettings.dspTime;
		
		if (_time + 5 > nextEventTime) {
			// With overlap at 0 no samples are trimmed, so the next event is a full clip length
			// ahead. For example, 441000 samples at 44100 Hz advance it 10 s.
			int overlapSamples = (int)(overlap*currentSource.clip.frequency);
			int samples = currentSource.clip.samples - overlapSamples;
			
			double mOverlap = samples;
			mOverlap /= currentSource.clip.frequency;
			
			currentSource.PlayScheduled(nextEventTime);
			
			
			if(firstTrack)
				currentSource.time = 0;
			else
				currentSource.time = overlap;
			
			nextEventTime += mOverlap;
			
			nextclip();
			
			firstTrack = false;
		}
	}

	public virtual void nextclip() {
		// Counts down: above 0 it alternates baseA and baseB by parity. At 0 it picks base01 or
		// base02 at random and reloads the counter to 2 or 3.
		loopTime--;
		if (loopTime > 0) {
			if(loopTime % 2 == 0)
				nextSource = baseA;
			else
				nextSource = baseB;
		} else if(loopTime == 0) {
			if(UnityEngine.Random.value > 0.5f)
				nextSource = base01;
			else
				nextSource = base02;
			
			loopTime = (int)UnityEngine.Random.Range (2.1f,4);
		}
		
		currentSource = nextSource;
	}

	public virtual void Main() {
	}
}
