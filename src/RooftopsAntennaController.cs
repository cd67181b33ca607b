/*
 * Tracks destroyed rooftop antennas as a saved actor state and reacts to them. After two antennas
 * it drops the end-area force field and enables the ladder. After the final one it plays closing
 * lines and opens the final door. AntennaIsDestroyed advances the state and plays voice lines, and
 * ActorReloaded restores the scene objects for a reloaded state.
 */
using System.Collections;
using UnityEngine;

public class RooftopsAntennaController : Actor
{
    public static RooftopsAntennaController main;
    public GameObject antennaParty;
    public GameObject antennaIndustrial;
    public GameObject antennaFinal;
    public GameObject endAreaForceField;
    public UiVoiceComms.Interaction[] voiceOneDestroyed;
    public UiVoiceComms.Interaction[] voiceTwoDestroyed;
    public UiVoiceComms.Interaction[] voiceAllDestroyed;
    public BigDoor finalDoorToOpen;
    public GameObject activateFinalLadder;

    private void Awake()
    {
        // A newer instance replaces the older one and destroys the older one's GameObject.
        if (main != null)
            Destroy(main.gameObject);
        main = this;
    }
    public override void SetState(int state)
    {
        base.SetState(state);
    }
    public void AntennaIsDestroyed(Antenna t)
    {
        // State 10 means the party antenna went first and 15 means the industrial one did; the
        // other antenna of the pair then moves either state to 20. For example, party gives 10,
        // then industrial sees 10 and sets 20.
        switch (t)
        {
            case Antenna.Party:
                if (GetActorState() == 15)
                    SetState(20);
                else
                    SetState(10);
                break;
            case Antenna.Industrial:
                if (GetActorState() == 10)
                    SetState(20);
                else
                    SetState(15);
                break;
            case Antenna.Final:
                SetState(30);
                break;
        }
        // Acts on the state after the change, so an Unassigned antenna changes nothing but still
        // replays the lines for a current state of 10 to 30.
        switch (GetActorState())
        {
            case 10:
                StartCoroutine(VoiceLines(voiceOneDestroyed, false));
                return;
            case 15:
                StartCoroutine(VoiceLines(voiceOneDestroyed, false));
                return;
            case 20:
                endAreaForceField.SetActive(false);
                activateFinalLadder.SetActive(true);
                StartCoroutine(VoiceLines(voiceTwoDestroyed, false));
                return;
            case 30:
                StartCoroutine(VoiceLines(voiceAllDestroyed, true));
                return;
        }
    }
    public override void ActorReloaded()
    {
        base.ActorReloaded();
        // Reapplies the scene changes that match a saved state, without replaying voice lines.
        switch (GetActorState())
        {
            case 10:
                antennaParty.SetActive(false);
                return;
            case 15:
                antennaIndustrial.SetActive(false);
                return;
            case 20:
                endAreaForceField.SetActive(false);
                activateFinalLadder.SetActive(true);
                antennaParty.SetActive(false);
                antennaIndustrial.SetActive(false);
                return;
            case 30:
                endAreaForceField.SetActive(false);
                activateFinalLadder.SetActive(true);
                antennaParty.SetActive(false);
                antennaIndustrial.SetActive(false);
                antennaFinal.SetActive(false);
                return;
        }
    }

    IEnumerator VoiceLines(UiVoiceComms.Interaction[] inter, bool openFinalDoor)
    {
        // Lines start one second after the destruction, and the final door opens five seconds
        // after they begin.
        yield return new WaitForSeconds(1);
        UiController.main.uiVoiceComms.Activate(inter, new TriggerAction[0]);
        yield return new WaitForSeconds(5);
        if (openFinalDoor)
        {
            finalDoorToOpen.Activate();
        }
    }

    public enum Antenna
    {
        Unassigned,
        Party,
        Industrial,
        Final
    }
}
