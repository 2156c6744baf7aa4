/*
 * Drives the player's on-screen look each physics step: it tilts the body toward the direction of
 * flight, picks a face, hand and eye pose from what the player is touching, and swaps tails and
 * hands when the global ghost mode flag changes. Main looks up the player, its physics and audio
 * components and each part object by name, then init records their rest positions, which the pose
 * routines restore every frame before adding offsets. FixedUpdate reads velocity, sets funAngle,
 * lets setRandomAnimation choose animationId, runs the matching pose method, then applies the
 * ghost switch and the rotation. The pose methods share mirrorTex, the current face in body and
 * the shakeHandOffset/shakeHandSpeed sway state, so the order they run in decides which values
 * each one sees.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class playerrender : MonoBehaviour
{
    public playerphysics playerPhysics;

    public GameObject player;

    public playeraudio playerAudio;

    public GameObject tailLeft;

    public GameObject tailRight;

    public GameObject tailLeftEvil;

    public GameObject tailRightEvil;

    public GameObject waterTail;

    public GameObject fireTail;

    public GameObject ghostTail;

    /// <summary>
    /// Last velocity that was not exactly zero; tilt and facing are taken from it, so a stopped
    /// player keeps the pose of its last movement.
    /// </summary>
    public Vector3 lastNonZeroV = Vector3.zero;

    public bool mirrorTex;

    /// <summary>
    /// UV sets for a four-vertex quad; mirrorUV swaps the x coordinate of each vertex to flip the
    /// texture horizontally, so any mesh they are assigned to needs exactly four vertices in this
    /// order.
    /// </summary>
    public Vector2[] normalUV = new Vector2[]
    {
        new Vector2(0, 0),
        new Vector2(1, 0),
        new Vector2(0, 1),
        new Vector2(1, 1)
    };

    public Vector2[] mirrorUV = new Vector2[]
    {
        new Vector2(1, 0),
        new Vector2(0, 0),
        new Vector2(1, 1),
        new Vector2(0, 1)
    };

    /// <summary>
    /// Rest positions captured in init; hand and sway routines reset parts to these every frame so
    /// offsets never accumulate.
    /// </summary>
    public Vector3 closeHandCrd = Vector3.zero;

    public Vector3 farHandCrd = Vector3.zero;

    public Vector3 closeHandEvilCrd = Vector3.zero;

    public Vector3 farHandEvilCrd = Vector3.zero;

    public Vector3 leftHandCrd = Vector3.zero;

    public Vector3 rightHandCrd = Vector3.zero;

    public Vector3 tailBandanaCrd = Vector3.zero;

    public bool SpinMode;

    public GameObject body;

    public GameObject closeHand;

    public GameObject farHand;

    public GameObject closeHandEvil;

    public GameObject farHandEvil;

    public GameObject leftHand;

    public GameObject rightHand;

    public GameObject eyeLeft;

    public GameObject eyeRight;

    public GameObject eyeClose;

    public GameObject eyeFar;

    public GameObject eyeCloseMirror;

    public GameObject eyeFarMirror;

    public Vector3 eyeLeftCrd;

    public Vector3 eyeRightCrd;

    public Vector3 eyeFarCrd;

    public Vector3 eyeCloseCrd;

    public Vector3 eyeFarMirrorCrd;

    public Vector3 eyeCloseMirrorCrd;

    public GameObject tailBandana;

    public lvlmanagerscript lvlManagerScript;

    public GameObject defaultFace;

    public GameObject yellFace;

    public GameObject madFace;

    public GameObject ghostFace;

    public GameObject lookAtPlayerFace;

    public GameObject commonJumpFace;

    public GameObject yawnFace;

    public GameObject pokerFace;

    public Vector3 playerV = Vector3.zero;

    /// <summary>
    /// Holds the negated tilt in degrees; FixedUpdate writes -funAngle into the z rotation, so the
    /// applied rotation equals the angle computed there.
    /// </summary>
    public float funAngle;

    public float funAngleSpeed = 3777F;

    /// <summary>
    /// Shared sway oscillator: handUpdate and ghostHandsMode drive x and set y from it, while
    /// handsUpdateLookAtUser drives y, so switching poses carries the value over.
    /// </summary>
    public Vector3 shakeHandOffset = Vector3.zero;

    /// <summary>
    /// Only y has a nonzero bound, so the y sway in handsUpdateLookAtUser ranges over ±0.05.
    /// </summary>
    private Vector3 shakeHandLimit = new Vector3(0, 0.05F, 0);

    /// <summary>
    /// Sign is the sway direction and is flipped at each bound; both oscillators share it. At 0.2
    /// per second, y takes 0.25 s to go from 0 to the 0.05 bound, giving a full cycle of about one
    /// second.
    /// </summary>
    private float shakeHandSpeed = 0.2F;

    /// <summary>
    /// Remembers whether the ghost setup has been applied, so the part switches in FixedUpdate run
    /// once per change of gameStateStore.ghostMode and not every frame.
    /// </summary>
    public bool ghostAlready;

    /// <summary>
    /// Set by the poses for contact ids 2 and 16 and by a starting yawn; while set, contact id 1
    /// keeps the previous animation and no new yawn can start.
    /// </summary>
    public bool animationBusy;

    /// <summary>
    /// Selects the pose run by FixedUpdate: 1 look at user, 2 common jump, 3 spin, 4 ghost, 5 yawn;
    /// -1 means not chosen yet and is turned into 2.
    /// </summary>
    public int animationId = -1;

    /// <summary>
    /// Time the current animationId was first chosen; the yawn timeline and the idle delays measure
    /// from it.
    /// </summary>
    public float animationStartTime;

    public bool lookAtUserHandsMode;

    public bool lookAtUserEyesMode;

    /// <summary>
    /// Contact id seen on the previous call to setRandomAnimation; FixedUpdate reads it before that
    /// call, so it lags one step.
    /// </summary>
    public int lastActiveObjectId = -1;

    /// <summary>
    /// Start of a 1.5 second window in which the in-air tilt is not applied.
    /// </summary>
    public float startTime;

    /// <summary>
    /// One-shot flags: set when a yawn or a switch into the jump pose starts, cleared when the
    /// matching sound is handled.
    /// </summary>
    public bool needYawnSound;

    public bool needUiSound;

    /// <summary>
    /// Updated on every step that applies the in-air tilt, so a yawn needs 9 seconds without that.
    /// </summary>
    public float lastNullActiveObjectTime;

    /// <summary>
    /// Only ever set to 5 here; once a yawn has run, later yawns need 20 seconds in the current
    /// animation instead of 9.
    /// </summary>
    public int lastFunAnimationId = -1;

    /// <summary>
    /// Clamp for the in-air tilt in degrees: at most 30 nose-up and 10 nose-down away from
    /// horizontal.
    /// </summary>
    private float jumpPitchAngleLimitUp = 30;

    private float jumpPitchAngleLimitDown = 10;

    /// <summary>
    /// Must run after all part fields are assigned, since it reads their local positions as the
    /// rest pose; it then shows the normal tails only, with water, fire and evil tails off.
    /// </summary>
    public virtual void init()
    {
        this.closeHandCrd = this.closeHand.transform.localPosition;
        this.farHandCrd = this.farHand.transform.localPosition;
        this.closeHandEvilCrd = this.closeHandEvil.transform.localPosition;
        this.farHandEvilCrd = this.farHandEvil.transform.localPosition;
        this.leftHandCrd = this.leftHand.transform.localPosition;
        this.rightHandCrd = this.rightHand.transform.localPosition;
        this.tailBandanaCrd = this.tailBandana.transform.localPosition;
        this.eyeLeftCrd = this.eyeLeft.transform.localPosition;
        this.eyeRightCrd = this.eyeRight.transform.localPosition;
        this.eyeCloseCrd = this.eyeClose.transform.localPosition;
        this.eyeFarCrd = this.eyeFar.transform.localPosition;
        this.eyeCloseMirrorCrd = this.eyeCloseMirror.transform.localPosition;
        this.eyeFarMirrorCrd = this.eyeFarMirror.transform.localPosition;
        this.setTailState(true);
        this.setWaterTailState(false);
        this.setFireTailState(false);
        this.tailLeftEvil.active = false;
        this.tailRightEvil.active = false;
    }

    /// <summary>
    /// Reference time for the 1.5 second grace period in FixedUpdate.
    /// </summary>
    public virtual void Start()
    {
        this.startTime = Time.time;
    }

    /// <summary>
    /// Runs once per physics step: tilt from velocity, animation choice, pose update, ghost part
    /// switch, then rotation. The tilt uses mirrorTex and lastActiveObjectId left by the previous
    /// step, because the pose methods that update them run later in this method.
    /// </summary>
    public virtual void FixedUpdate()
    {
        this.playerV = this.playerPhysics.getPlayerV();
        if (this.playerV != Vector3.zero)
            this.lastNonZeroV = this.playerV;
        Vector3 normalizedSpeed;
        float angle;
        // Tilt only while the player touches no object and after the first 1.5 seconds; otherwise
        // the else branch resets it.
        if (this.playerPhysics.getActiveObject() == null && !(Time.time - this.startTime <= 1.5F))
        {
            this.lastNullActiveObjectTime = Time.time;
            normalizedSpeed = new Vector3(this.lastNonZeroV.x, this.lastNonZeroV.y, 0);
            // Damping y before normalizing flattens the angle, upward by half and downward by a
            // fifth. Example: velocity (10, 10) becomes (10, 5), normalized (0.894, 0.447), which
            // gives about 26.6 degrees.
            if (normalizedSpeed.y >= 0)
                normalizedSpeed.y = normalizedSpeed.y * 0.5F;
            else
                normalizedSpeed.y = normalizedSpeed.y * 0.2F;
            normalizedSpeed.Normalize();
            // Acos of x alone gives 0 to π regardless of vertical direction, so the next lines
            // attach the sign of y to it.
            angle = (float)Mathf.Acos(normalizedSpeed.x);
            if (normalizedSpeed.y >= 0)
                angle = Mathf.Abs(angle);
            else
                angle = -Mathf.Abs(angle);
            // Converts the radian result to degrees; after the next two checks the angle lies in 0
            // to 360.
            angle = (float)(57.32484F * angle);
            if (angle > 360F)
                angle = angle - 360F;
            if (angle < 0)
                angle = angle + 360F;
            // Clamps each quadrant so the tilt stays within 30 degrees of horizontal going up and
            // 10 going down. Example: velocity (10, -10) damps to (10, -2), giving about -11.3,
            // then 348.7, which is clamped to 350. Angles of exactly 90 or 270 match none of the
            // ranges.
            if ((angle > this.jumpPitchAngleLimitUp) && (angle < 90F))
                angle = this.jumpPitchAngleLimitUp;
            if ((angle > 90F) && (angle < 180F - this.jumpPitchAngleLimitUp))
                angle = 180F - this.jumpPitchAngleLimitUp;
            if ((angle < 270F) && (angle > 180F + this.jumpPitchAngleLimitDown))
                angle = 180F + this.jumpPitchAngleLimitDown;
            if ((angle > 270F) && (angle < 360F - this.jumpPitchAngleLimitDown))
                angle = 360F - this.jumpPitchAngleLimitDown;
            // For a left-facing or mirrored sprite the angle is turned by 180 so the flipped
            // texture tilts the same way. Example: velocity (-10, 10) gives about 153.5, then
            // -26.5.
            if (normalizedSpeed.x < 0 || this.mirrorTex)
                angle = angle - 180F;
            this.setFunAngle(-angle);
        }
        else
        {
            // While the previous step's contact id was 4, funAngle is left as it is; any other
            // contact, or the grace period, levels the body.
            if (this.lastActiveObjectId != 4)
                this.setFunAngle((float)0);
        }
        // The chosen animation runs before the ghost block, so in ghost mode ghostAnimation then
        // overrides its face, eyes and hands.
        this.setRandomAnimation();
        switch (this.animationId)
        {
            case 1:
                this.lookAtUserAndBlink();
                break;
            case 2:
                this.commonJump();
                break;
            case 3:
                this.spinAnimation();
                break;
            case 4:
                this.ghostAnimation();
                break;
            case 5:
                this.yawn();
                break;
        }
        if (gameStateStore.ghostMode)
            this.ghostAnimation();
        // Entering ghost mode: ghost and evil tails on, normal tails and all four normal hands
        // off, bandana on; the opposite block undoes exactly these switches.
        if (gameStateStore.ghostMode && !this.ghostAlready)
        {
            this.ghostTail.active = true;
            this.tailLeftEvil.active = true;
            this.tailRightEvil.active = true;
            this.tailLeft.active = false;
            this.tailRight.active = false;
            this.ghostAlready = true;
            this.closeHand.active = false;
            this.farHand.active = false;
            this.rightHand.active = false;
            this.leftHand.active = false;
            this.tailBandana.active = true;
        }
        if (!gameStateStore.ghostMode && this.ghostAlready)
        {
            this.ghostTail.active = false;
            this.tailLeftEvil.active = false;
            this.tailRightEvil.active = false;
            this.tailLeft.active = true;
            this.tailRight.active = true;
            this.ghostAlready = false;
            this.closeHand.active = true;
            this.farHand.active = true;
            this.rightHand.active = true;
            this.leftHand.active = true;
            this.tailBandana.active = false;
        }
        // Forces the bandana off every step outside ghost mode, even if a pose method turned it
        // on.
        if (!gameStateStore.ghostMode)
            this.tailBandana.active = false;
        // Since setFunAngle received -angle, this applies +angle around z.
        transform.eulerAngles = new Vector3(0, 0, -funAngle);
    }

    /// <summary>
    /// Ghost pose: ghost face, all eyes pushed back, and evil hands that trail the movement. The
    /// two-argument setMirrorTex flips only the ghost face mesh and leaves mirrorTex unchanged, so
    /// the hands use the mirror state set by the previous pose. A horizontal velocity of exactly
    /// zero is not mirrored here, unlike in commonJump.
    /// </summary>
    public virtual void ghostAnimation()
    {
        this.setFace(this.ghostFace);
        this.switchEyesMode(true, true);
        if (Vector3.Dot(this.lastNonZeroV, new Vector3(-1, 0, 0)) > 0)
            this.setMirrorTex(true, this.ghostFace);
        else
            this.setMirrorTex(false, this.ghostFace);
        this.ghostHandsMode();
    }

    /// <summary>
    /// Returns the close hand's rest position recorded in init, not its current swayed position.
    /// </summary>
    public virtual Vector3 getSpinContactHandCrd()
    {
        return closeHandCrd;
    }

    /// <summary>
    /// Picks animationId from the contact id reported by playerphysics, then may start a yawn, and
    /// resets animationStartTime whenever the id changes.
    /// </summary>
    public virtual void setRandomAnimation()
    {
        int prevAnimationId = this.animationId;
        if (this.animationId == -1) { this.animationId = 2; };
        if (this.playerPhysics.getActiveObject() != null)
        {
            int activeObjectId = this.playerPhysics.getActiveObjectId();
            this.lastActiveObjectId = activeObjectId;
            switch (activeObjectId)
            {
                // Contact id 1 shows the look-at-user pose unless a busy animation such as a
                // running yawn is in progress, which is then kept.
                case 1:
                    this.animationId = 1;
                    if (this.animationBusy)
                        this.animationId = prevAnimationId;
                    break;
                // Ids 2 and 16 set busy, which blocks yawns and makes later contact with id 1 keep
                // the previous animation until a branch that clears busy runs.
                case 2:
                case 16:
                    this.animationId = 1;
                    this.animationBusy = true;
                    break;
                case 4:
                    this.animationId = 3;
                    this.animationBusy = false;
                    break;
                // Any other contact uses the jump pose; on a change into it, needUiSound arms one
                // chance of a sound in commonJump.
                default:
                    this.animationId = 2;
                    this.animationBusy = false;
                    if (prevAnimationId != this.animationId)
                        this.needUiSound = true;
                    break;
            }
        }
        else
        {
            this.animationId = 2;
            this.animationBusy = false;
            if (prevAnimationId != this.animationId)
                this.needUiSound = true;
        }
        // A yawn starts only after 9 seconds in the look-at-user pose, not busy, and 9 seconds
        // since the last in-air tilt. After the first yawn, 20 seconds are needed, because
        // lastFunAnimationId stays 5.
        if (this.animationId == 1 && Time.time - this.animationStartTime > 9 && !this.animationBusy && (Time.time - this.lastNullActiveObjectTime > 9))
        {
            if (this.lastFunAnimationId != 5 || Time.time - this.animationStartTime > 20)
            {
                this.animationId = 5;
                this.needYawnSound = true;
                this.animationBusy = true;
                this.lastFunAnimationId = this.animationId;
            }
        }
        // Any change, including into a yawn, restarts the timer that yawn and the idle checks
        // measure from.
        if (this.animationId != prevAnimationId)
            this.animationStartTime = Time.time;
    }

    public virtual void randomSoundAnimation(int soundId)
    {
    }

    /// <summary>
    /// Yawn timeline from animationStartTime: poker face until 0.3 s, yawn face from 0.3 to 1.75 s,
    /// then poker face again. Eyes state 1 lasts from 0.3 to 0.6 s. Busy clears after 2.5 s so
    /// setRandomAnimation can leave animation 5.
    /// </summary>
    public virtual void yawn()
    {
        if (Time.time - this.animationStartTime > 0.3F && Time.time - this.animationStartTime < 0.3F + 1.45F)
            this.setFace(this.yawnFace);
        else
            this.setFace(this.pokerFace);
        globalVariablesScript.eyesState = 0;
        if (Time.time - this.animationStartTime > 0.3F && Time.time - this.animationStartTime < 0.3F + 0.3F)
            globalVariablesScript.eyesState = 1;
        this.switchHandsMode(true);
        this.switchEyesMode(true, false);
        this.handsUpdateLookAtUser();
        // Plays the yawn sound once, on the first step of the yawn, because the flag is cleared
        // right away.
        if (this.needYawnSound)
        {
            this.playerAudio.Play(4);
            this.needYawnSound = false;
        }
        if (Time.time - this.animationStartTime > 0.3F + 1.45F + 0.75F)
            this.animationBusy = false;
    }

    public virtual void lookAtUserAndBlink()
    {
        this.setFace(this.lookAtPlayerFace);
        this.switchHandsMode(true);
        this.switchEyesMode(true, false);
        this.handsUpdateLookAtUser();
    }

    /// <summary>
    /// Jump pose: side-view hands and eyes, mirrored when the last velocity points left or has zero
    /// x. switchEyesMode runs before setMirrorTex here, so the eye pair chosen follows the previous
    /// step's mirror state.
    /// </summary>
    public virtual void commonJump()
    {
        this.setFace(this.commonJumpFace);
        this.switchHandsMode(false);
        this.switchEyesMode(false, false);
        if (Vector3.Dot(this.lastNonZeroV, new Vector3(-1, 0, 0)) >= 0)
            this.setMirrorTex(true);
        else
            this.setMirrorTex(false);
        this.handUpdate();
        // Once above speed 35, the pending flag is spent on a single roll; Range(0, 10) above 7.5
        // plays sound 8 about one time in four. Below that speed the flag stays pending.
        if (this.playerPhysics.getPlayerV().magnitude > 35)
            if (this.needUiSound)
            {
                this.needUiSound = false;
                if (UnityEngine.Random.Range(0f, 10f) > 7.5F)
                {
                    this.playerAudio.Play(8);
                    globalVariablesScript.lastUiTime = Time.time;
                }
            }
    }

    /// <summary>
    /// Same hand and eye handling as the jump pose but without mirroring or sound, so the mirror
    /// state from the previous pose is kept.
    /// </summary>
    public virtual void spinAnimation()
    {
        this.setFace(this.commonJumpFace);
        this.switchHandsMode(false);
        this.switchEyesMode(false, false);
        this.handUpdate();
    }

    /// <summary>
    /// Pushes all six eyes to z -100, then returns one pair to z 0: the front pair when looking at
    /// the user, otherwise the side pair or its mirrored copy depending on mirrorTex. With
    /// hideAllEyes, all stay at -100. Only z is changed, so x and y sway offsets are kept.
    /// </summary>
    public virtual void switchEyesMode(bool lookAtUser, bool hideAllEyes)
    {
        this.lookAtUserEyesMode = lookAtUser;
        Vector3 eyePos = this.eyeLeft.transform.localPosition;
        eyePos.z = -100;
        this.eyeLeft.transform.localPosition = eyePos;
        eyePos = this.eyeRight.transform.localPosition;
        eyePos.z = -100;
        this.eyeRight.transform.localPosition = eyePos;
        eyePos = this.eyeFar.transform.localPosition;
        eyePos.z = -100;
        this.eyeFar.transform.localPosition = eyePos;
        eyePos = this.eyeClose.transform.localPosition;
        eyePos.z = -100;
        this.eyeClose.transform.localPosition = eyePos;
        eyePos = this.eyeFarMirror.transform.localPosition;
        eyePos.z = -100;
        this.eyeFarMirror.transform.localPosition = eyePos;
        eyePos = this.eyeCloseMirror.transform.localPosition;
        eyePos.z = -100;
        this.eyeCloseMirror.transform.localPosition = eyePos;
        if (hideAllEyes)
            return;
        if (this.lookAtUserEyesMode)
        {
            eyePos = this.eyeLeft.transform.localPosition;
            eyePos.z = 0;
            this.eyeLeft.transform.localPosition = eyePos;
            eyePos = this.eyeRight.transform.localPosition;
            eyePos.z = 0;
            this.eyeRight.transform.localPosition = eyePos;
            return;
        }
        if (!this.mirrorTex)
        {
            eyePos = this.eyeFar.transform.localPosition;
            eyePos.z = 0;
            this.eyeFar.transform.localPosition = eyePos;
            eyePos = this.eyeClose.transform.localPosition;
            eyePos.z = 0;
            this.eyeClose.transform.localPosition = eyePos;
        }
        else
        {
            eyePos = this.eyeFarMirror.transform.localPosition;
            eyePos.z = 0;
            this.eyeFarMirror.transform.localPosition = eyePos;
            eyePos = this.eyeCloseMirror.transform.localPosition;
            eyePos.z = 0;
            this.eyeCloseMirror.transform.localPosition = eyePos;
        }
    }

    /// <summary>
    /// Turns off the renderers of all six hands, then turns on the front pair for the look-at-user
    /// pose or the side pair otherwise; evil hands stay off unless ghostHandsMode turns them on
    /// afterwards.
    /// </summary>
    public virtual void switchHandsMode(bool lookAtUser)
    {
        this.lookAtUserHandsMode = lookAtUser;
        this.farHand.renderer.enabled = false;
        this.closeHand.renderer.enabled = false;
        this.farHandEvil.renderer.enabled = false;
        this.closeHandEvil.renderer.enabled = false;
        this.leftHand.renderer.enabled = false;
        this.rightHand.renderer.enabled = false;
        if (this.lookAtUserHandsMode)
        {
            this.leftHand.renderer.enabled = true;
            this.rightHand.renderer.enabled = true;
        }
        else
        {
            this.farHand.renderer.enabled = true;
            this.closeHand.renderer.enabled = true;
        }
    }

    /// <summary>
    /// Moves the evil hands opposite to the velocity, scaled by 0.05; velocity (20, 0, 0) gives an
    /// offset of (-1, 0, 0).
    /// </summary>
    public virtual void ghostHandsMode()
    {
        this.switchHandsMode(false);
        this.farHandEvil.renderer.enabled = true;
        this.closeHandEvil.renderer.enabled = true;
        Vector3 PlayerSpeedVector = -playerV * 0.05F;
        // Only an exactly zero velocity switches to the idle sway: x steps by deltaTime *
        // shakeHandSpeed, is clamped to ±shakeHandLimit.x with the direction flipped at each
        // bound, and y is set to ±3x, its sign following mirrorTex. This overwrites the y that
        // handsUpdateLookAtUser uses.
        if (PlayerSpeedVector.magnitude == 0)
        {
            this.shakeHandOffset.x = this.shakeHandOffset.x + Time.deltaTime * this.shakeHandSpeed;
            if (this.shakeHandOffset.x > this.shakeHandLimit.x)
            {
                this.shakeHandOffset.x = this.shakeHandLimit.x;
                this.shakeHandSpeed *= -1;
            }
            if (this.shakeHandOffset.x < -this.shakeHandLimit.x)
            {
                this.shakeHandOffset.x = -this.shakeHandLimit.x;
                this.shakeHandSpeed *= -1;
            }
            if (this.mirrorTex)
                this.shakeHandOffset.y = 3 * this.shakeHandOffset.x;
            else
                this.shakeHandOffset.y = -3 * this.shakeHandOffset.x;
            PlayerSpeedVector = this.shakeHandOffset;
        }
        PlayerSpeedVector.z = 0;
        // Resetting to the rest positions before mirroring and adding the offset keeps these moves
        // from building up across steps.
        this.closeHandEvil.transform.localPosition = this.closeHandEvilCrd;
        this.farHandEvil.transform.localPosition = this.farHandEvilCrd;
        this.tailBandana.transform.localPosition = this.tailBandanaCrd;
        // Mirroring negates the rest x and flips the UVs, so the evil hands and the bandana appear
        // on the other side of the body.
        if (this.mirrorTex)
        {
            Vector3 mirroredPos = this.closeHandEvil.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.closeHandEvil.transform.localPosition = mirroredPos;
            mirroredPos = this.farHandEvil.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.farHandEvil.transform.localPosition = mirroredPos;
            mirroredPos = this.tailBandana.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.tailBandana.transform.localPosition = mirroredPos;
            this.setMirrorTex(true, this.closeHandEvil);
            this.setMirrorTex(true, this.farHandEvil);
            this.setMirrorTex(true, this.tailBandana);
        }
        else
        {
            this.setMirrorTex(false, this.closeHandEvil);
            this.setMirrorTex(false, this.farHandEvil);
            this.setMirrorTex(false, this.tailBandana);
        }
        this.closeHandEvil.transform.localPosition = this.closeHandEvil.transform.localPosition + PlayerSpeedVector;
        this.farHandEvil.transform.localPosition = this.farHandEvil.transform.localPosition + PlayerSpeedVector;
    }

    public virtual void texUpdate()
    {
    }

    /// <summary>
    /// Turns off the current face, makes the given object the new body and turns it on, so only one
    /// face set through here is shown at a time. Later calls that move or mirror body act on this
    /// new face.
    /// </summary>
    public virtual void setFace(object face)
    {
        this.body.renderer.enabled = false;
        this.body = (GameObject)RuntimeServices.Coerce(face, typeof(GameObject));
        this.body.renderer.enabled = true;
    }

    /// <summary>
    /// Bobs the front hands along y between -0.05 and 0.05, and moves the body, front eyes and
    /// bandana the other way by half as much: a hand offset of 0.04 shifts the body by -0.02. Each
    /// part is first reset to its rest position, so the eye z set by switchEyesMode is replaced by
    /// the z recorded in init.
    /// </summary>
    public virtual void handsUpdateLookAtUser()
    {
        this.shakeHandOffset.y = this.shakeHandOffset.y + Time.deltaTime * this.shakeHandSpeed;
        if (this.shakeHandOffset.y > this.shakeHandLimit.y)
        {
            this.shakeHandOffset.y = this.shakeHandLimit.y;
            this.shakeHandSpeed *= -1;
        }
        if (this.shakeHandOffset.y < -this.shakeHandLimit.y)
        {
            this.shakeHandOffset.y = -this.shakeHandLimit.y;
            this.shakeHandSpeed *= -1;
        }
        Vector3 ShakeTailHandVector = this.shakeHandOffset;
        ShakeTailHandVector.z = 0;
        Vector3 BodyVector = new Vector3(0, -0.5F * ShakeTailHandVector.y, 0);
        this.leftHand.transform.localPosition = this.leftHandCrd;
        this.rightHand.transform.localPosition = this.rightHandCrd;
        this.body.transform.localPosition = Vector3.zero;
        this.eyeLeft.transform.localPosition = this.eyeLeftCrd;
        this.eyeRight.transform.localPosition = this.eyeRightCrd;
        this.tailBandana.transform.localPosition = this.tailBandanaCrd;
        this.leftHand.transform.localPosition = this.leftHand.transform.localPosition + ShakeTailHandVector;
        this.rightHand.transform.localPosition = this.rightHand.transform.localPosition + ShakeTailHandVector;
        this.body.transform.localPosition = this.body.transform.localPosition + BodyVector;
        this.eyeLeft.transform.localPosition = this.eyeLeft.transform.localPosition + BodyVector;
        this.eyeRight.transform.localPosition = this.eyeRight.transform.localPosition + BodyVector;
        this.tailBandana.transform.localPosition = this.tailBandana.transform.localPosition + BodyVector;
        // Only the bandana is mirrored here; the front hands and eyes use the same positions
        // either way.
        if (this.mirrorTex)
        {
            Vector3 mirroredPos = this.tailBandana.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.tailBandana.transform.localPosition = mirroredPos;
            this.setMirrorTex(true, this.tailBandana);
        }
        else
            this.setMirrorTex(false, this.tailBandana);
    }

    /// <summary>
    /// Same offset, idle sway and mirroring steps as ghostHandsMode, applied to the normal
    /// side-view hands.
    /// </summary>
    public virtual void handUpdate()
    {
        Vector3 ShakeTailHandVector = -playerV * 0.05F;
        if (ShakeTailHandVector.magnitude == 0)
        {
            this.shakeHandOffset.x = this.shakeHandOffset.x + Time.deltaTime * this.shakeHandSpeed;
            if (this.shakeHandOffset.x > this.shakeHandLimit.x)
            {
                this.shakeHandOffset.x = this.shakeHandLimit.x;
                this.shakeHandSpeed *= -1;
            }
            if (this.shakeHandOffset.x < -this.shakeHandLimit.x)
            {
                this.shakeHandOffset.x = -this.shakeHandLimit.x;
                this.shakeHandSpeed *= -1;
            }
            if (this.mirrorTex)
                this.shakeHandOffset.y = 3 * this.shakeHandOffset.x;
            else
                this.shakeHandOffset.y = -3 * this.shakeHandOffset.x;
            ShakeTailHandVector = this.shakeHandOffset;
        }
        ShakeTailHandVector.z = 0;
        this.closeHand.transform.localPosition = this.closeHandCrd;
        this.farHand.transform.localPosition = this.farHandCrd;
        this.tailBandana.transform.localPosition = this.tailBandanaCrd;
        if (this.mirrorTex)
        {
            Vector3 mirroredPos = this.closeHand.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.closeHand.transform.localPosition = mirroredPos;
            mirroredPos = this.farHand.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.farHand.transform.localPosition = mirroredPos;
            mirroredPos = this.tailBandana.transform.localPosition;
            mirroredPos.x = mirroredPos.x * -1;
            this.tailBandana.transform.localPosition = mirroredPos;
            this.setMirrorTex(true, this.closeHand);
            this.setMirrorTex(true, this.farHand);
            this.setMirrorTex(true, this.tailBandana);
        }
        else
        {
            this.setMirrorTex(false, this.closeHand);
            this.setMirrorTex(false, this.farHand);
            this.setMirrorTex(false, this.tailBandana);
        }
        this.closeHand.transform.localPosition = this.closeHand.transform.localPosition + ShakeTailHandVector;
        this.farHand.transform.localPosition = this.farHand.transform.localPosition + ShakeTailHandVector;
    }

    /// <summary>
    /// Stores the mirror state and swaps the UVs of the current face mesh. The two-argument
    /// overload below changes a mesh's UVs without touching mirrorTex.
    /// </summary>
    public virtual void setMirrorTex(object value)
    {
        this.mirrorTex = RuntimeServices.UnboxBoolean(value);
        // Reads the face in body at call time, so calling setFace afterwards leaves the new face
        // with whatever UVs it last had.
        var MeshInfo = (MeshFilter)this.body.GetComponent(typeof(MeshFilter));
        var mesh = MeshInfo.mesh;
        if (this.mirrorTex)
            mesh.uv = this.mirrorUV;
        else
            mesh.uv = this.normalUV;
    }

    public virtual void setMirrorTex(object value, GameObject obj)
    {
        var MeshInfo = (MeshFilter)obj.GetComponent(typeof(MeshFilter));
        var mesh = MeshInfo.mesh;
        if (RuntimeServices.ToBool(value))
            mesh.uv = this.mirrorUV;
        else
            mesh.uv = this.normalUV;
    }

    public virtual void switchSpinMode()
    {
        this.SpinMode = !this.SpinMode;
    }

    /// <summary>
    /// RuntimeServices.UnboxSingle reads the boxed value as a float; callers pass floats, as in
    /// setFunAngle((float)0).
    /// </summary>
    public virtual void setFunAngle(object value)
    {
        this.funAngle = RuntimeServices.UnboxSingle(value);
    }

    /// <summary>
    /// Shows or hides both normal tails together.
    /// </summary>
    public virtual void setTailState(object state)
    {
        this.tailLeft.active = RuntimeServices.UnboxBoolean(state);
        this.tailRight.active = RuntimeServices.UnboxBoolean(state);
    }

    public virtual void setWaterTailState(object state)
    {
        this.waterTail.active = RuntimeServices.UnboxBoolean(state);
    }

    public virtual void setFireTailState(object state)
    {
        this.fireTail.active = RuntimeServices.UnboxBoolean(state);
    }

    /// <summary>
    /// Wires every reference by name (the player by its Player tag), hides all face renderers,
    /// makes the default face the current body and then calls init, which needs these objects in
    /// place to record their rest positions.
    /// </summary>
    public virtual void Main()
    {
        this.player = GameObject.FindWithTag("Player");
        this.playerPhysics = (playerphysics)this.player.GetComponent("playerphysics");
        this.playerAudio = (playeraudio)this.player.GetComponent("playeraudio");
        this.tailLeft = this.player.transform.Find("TailLeft").gameObject;
        this.tailRight = this.player.transform.Find("TailRight").gameObject;
        this.tailLeftEvil = this.player.transform.Find("TailLeftEvil").gameObject;
        this.tailRightEvil = this.player.transform.Find("TailRightEvil").gameObject;
        this.waterTail = this.player.transform.Find("WaterTail").gameObject;
        this.fireTail = this.player.transform.Find("FireTail").gameObject;
        this.ghostTail = this.player.transform.Find("GhostTail").gameObject;
        this.ghostTail.active = false;
        // Each face starts with its renderer off, so setFace can turn exactly one on.
        this.pokerFace = GameObject.Find("PokerFace");
        this.pokerFace.renderer.enabled = false;
        this.yawnFace = GameObject.Find("YawnFace");
        this.yawnFace.renderer.enabled = false;
        this.lookAtPlayerFace = GameObject.Find("LookAtPlayerFace");
        this.lookAtPlayerFace.renderer.enabled = false;
        this.commonJumpFace = GameObject.Find("CommonJumpFace");
        this.commonJumpFace.renderer.enabled = false;
        this.defaultFace = GameObject.Find("DefaultFace");
        this.defaultFace.renderer.enabled = false;
        this.yellFace = GameObject.Find("YellFace");
        this.yellFace.renderer.enabled = false;
        this.madFace = GameObject.Find("MadFace");
        this.madFace.renderer.enabled = false;
        this.ghostFace = GameObject.Find("GhostFace");
        this.ghostFace.renderer.enabled = false;
        this.body = this.defaultFace;
        this.closeHand = GameObject.Find("CloseHand");
        this.farHand = GameObject.Find("FarHand");
        this.closeHandEvil = GameObject.Find("CloseHandEvil");
        this.farHandEvil = GameObject.Find("FarHandEvil");
        this.leftHand = GameObject.Find("LeftHand");
        this.rightHand = GameObject.Find("RightHand");
        this.tailBandana = GameObject.Find("TailBandana");
        this.lvlManagerScript = (lvlmanagerscript)this.player.GetComponent("lvlmanagerscript");
        this.eyeLeft = GameObject.Find("EyeLeft");
        this.eyeRight = GameObject.Find("EyeRight");
        this.eyeFar = GameObject.Find("EyeFar");
        this.eyeClose = GameObject.Find("EyeClose");
        this.eyeFarMirror = GameObject.Find("EyeFarMirror");
        this.eyeCloseMirror = GameObject.Find("EyeCloseMirror");
        this.init();
    }
}
