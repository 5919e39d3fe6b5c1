/*
 * Slows every live particle of the attached ParticleSystem toward a standstill by copying the
 * particles into a reusable buffer, lerping each velocity toward zero and writing them back.
 * Update passes the frame time to RealWork, and mEditorUpdate passes the real time elapsed since
 * either method last ran.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class limitVelocityOverLifeTime : MonoBehaviour {
    ParticleSystem mParticleSystem;

    ParticleSystem.Particle[] particleArray;
    int mLenght;

    public float lerpValue = 8;

    float lastTime;
    // Use this for initialization
    void Start() {
        OnEnable();
    }

    void OnEnable() {
        if (!mParticleSystem) mParticleSystem = (ParticleSystem)GetComponent(typeof(ParticleSystem));

        if (particleArray == null)
            particleArray = new ParticleSystem.Particle[mParticleSystem.main.maxParticles];
    }

    void OnDisable() {
    }

    void OnDestroy() {
    }

    // Update is called once per frame
    void Update() {
        RealWork(Time.deltaTime);

        lastTime = Time.realtimeSinceStartup;
    }

    public void mEditorUpdate() {
        float CurTime = Time.realtimeSinceStartup;
        // lastTime is set by both Update and mEditorUpdate, so the step covers the real time since
        // whichever of them ran last.
        RealWork(CurTime - lastTime);

        lastTime = Time.realtimeSinceStartup;
    }

    public void RealWork(float mDeltaTime) {
        if (!mParticleSystem) return;

        mLenght = mParticleSystem.GetParticles(particleArray);

        for (int i = 0; i < mLenght; i++) {
            // Lerp clamps t to 0..1, so with lerpValue 8 and a 0.016 s step t is 0.128 and each
            // velocity loses 12.8%; any step of 0.125 s or more zeroes it.
            particleArray[i].velocity = Vector3.Lerp(particleArray[i].velocity, Vector3.zero, mDeltaTime * lerpValue);
        }

        mParticleSystem.SetParticles(particleArray, mLenght);
    }
}
