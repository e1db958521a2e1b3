/*
 * Plays one footstep each time this object has moved at least distanceBetweenFootsteps since the
 * last check point, choosing water, wood or stone sound from the surface below.
 */
using UnityEngine;

public class VRMT_FootstepAudio : MonoBehaviour
{
    [SerializeField]
    private float distanceBetweenFootsteps = 1f;

    private Vector3 lastFootstepPosition;

    private RaycastHit hit;

    private void Update()
    {
        // Distance is measured in 3D, vertical movement included; lastFootstepPosition starts at
        // the world origin.
        if ((transform.position - lastFootstepPosition).magnitude >= distanceBetweenFootsteps)
        {
            // Reset even when no sound plays, so distance covered in the air or off surfaces is
            // used up silently.
            lastFootstepPosition = transform.position;
            if (VRMT_Player.characterController.isGrounded && Physics.Raycast(transform.position, Vector3.down, out hit, 2f, (int)VRMT_Layers.WaterMask | (int)VRMT_Layers.TerrainMask))
            {
                AudioSource audioSource;
                float volume;
                // Water layer wins first, then a "Bridge" tag gives wood; everything else on the
                // terrain mask sounds like stone.
                if (hit.collider.gameObject.layer == VRMT_Layers.WaterNum)
                {
                    audioSource = VRMT_AudioController.RandomFootstepOnWater;
                    volume = VRMT_AudioController.RandomWaterFootstepVolume;
                }
                else if (hit.collider.gameObject.tag == "Bridge")
                {
                    audioSource = VRMT_AudioController.RandomFootstepOnWood;
                    volume = VRMT_AudioController.RandomWoodFootstepVolume;
                }
                else
                {
                    audioSource = VRMT_AudioController.RandomFootstepOnStone;
                    volume = VRMT_AudioController.RandomStoneFootstepVolume;
                }
                // Uses only the chosen source's clip, with the random volume, not the source's own
                // settings.
                AudioSource.PlayClipAtPoint(audioSource.clip, base.transform.position, volume);
            }
        }
    }
}
