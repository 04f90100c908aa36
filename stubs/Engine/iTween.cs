// Stand-in for the iTween library: Hash, MoveTo (position, or local position with "islocal") and
// AudioFrom (sets an AudioSource's volume/pitch at once, then brings them back over "time"). Each
// call adds an iTween script to the target that runs the tween in Update after "delay" seconds,
// with iTween's default ease (easeOutExpo), ending exactly on the end values.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { Move, Audio }

    Kind kind;
    float time = 1f;
    float delay;
    float elapsed;
    bool isLocal;
    Vector3 moveFrom;
    Vector3 moveTo;
    Hashtable moveArgs;
    AudioSource audioSource;
    Vector2 audioFrom;   // volume, pitch
    Vector2 audioTo;
    bool started;

    // A table of the given name/value pairs.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashTable = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2) hashTable.Add(args[i], args[i + 1]);
        return hashTable;
    }

    // Moves to "position" or to the "x"/"y"/"z" given (the others stay), over "time" after "delay".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = Launch(target, args, Kind.Move);
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.moveArgs = args;
    }

    // Sets "volume"/"pitch" now, then returns them to their current values over "time".
    public static void AudioFrom(GameObject target, Hashtable args)
    {
        AudioSource source = args.ContainsKey("audiosource") ? (AudioSource)args["audiosource"] : target.GetComponent<AudioSource>();
        if (source == null)
        {
            Debug.LogError("iTween Error: AudioFrom requires an AudioSource.");
            return;
        }
        iTween tween = Launch(target, args, Kind.Audio);
        tween.audioSource = source;
        tween.audioTo = new Vector2(source.volume, source.pitch);
        tween.audioFrom = new Vector2(
            args.ContainsKey("volume") ? Convert.ToSingle(args["volume"]) : source.volume,
            args.ContainsKey("pitch") ? Convert.ToSingle(args["pitch"]) : source.pitch);
        source.volume = tween.audioFrom.x;
        source.pitch = tween.audioFrom.y;
    }

    static iTween Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        return tween;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!started)
        {
            started = true;
            if (kind == Kind.Move) StartMove();
        }
        elapsed += Time.deltaTime;
        float percentage = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(percentage);
        if (percentage >= 1f) Destroy(this);
    }

    // The start is where the object is when the tween begins (after its delay).
    void StartMove()
    {
        moveFrom = isLocal ? transform.localPosition : transform.position;
        moveTo = moveArgs.ContainsKey("position") ? (Vector3)moveArgs["position"] : moveFrom;
        if (moveArgs.ContainsKey("x")) moveTo.x = Convert.ToSingle(moveArgs["x"]);
        if (moveArgs.ContainsKey("y")) moveTo.y = Convert.ToSingle(moveArgs["y"]);
        if (moveArgs.ContainsKey("z")) moveTo.z = Convert.ToSingle(moveArgs["z"]);
    }

    void Apply(float percentage)
    {
        float e = percentage >= 1f ? 1f : -Mathf.Pow(2f, -10f * percentage) + 1f;   // easeOutExpo
        if (kind == Kind.Move)
        {
            Vector3 p = Vector3.LerpUnclamped(moveFrom, moveTo, e);
            if (isLocal) transform.localPosition = p;
            else transform.position = p;
        }
        else if (audioSource != null)
        {
            audioSource.volume = Mathf.LerpUnclamped(audioFrom.x, audioTo.x, e);
            audioSource.pitch = Mathf.LerpUnclamped(audioFrom.y, audioTo.y, e);
        }
    }
}
