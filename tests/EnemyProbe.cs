using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

public class EnemyProbe : GameTest
{
    readonly ITestOutputHelper output;
    public EnemyProbe(ITestOutputHelper o) { output = o; }

    [Fact]
    public void Probe()
    {
        int fails = 0;
        for (int run = 0; run < 25; run++)
        {
            Engine.Reset(); Scenes.RegisterAll();
            SceneManager.LoadScene(5);
            Engine.RunFrames(5);
            PlayerController.main.transform.position = GameObject.Find("Trigger_Grizzler").transform.position;
            Engine.RunSeconds(0.2f);
            AiController g = AiMaster.main.allAi.First(c => c.parentSpawner != null && c.parentSpawner.name == "Spawner_Grizzler");
            Engine.RunSeconds(1f);
            PlayerController.main.transform.position = g.transform.position + g.transform.forward * 12 + new Vector3(0, 1.1f, 0);
            Engine.RunSeconds(0.5f);
            string log = "";
            for (int i = 0; i < 20 && !g.anim.GetBool("Melee"); i++)
            {
                Engine.RunSeconds(0.5f);
                log += g.transform.position + " pl " + PlayerController.main.transform.position + " " + g.behavior.currentModule + " tgt " + g.awareness.currentTarget + " dest " + g.agent.destination + " stopped " + g.agent.isStopped + " to " + g.behavior.timedOut + " hp " + PlayerController.main.vitalsComponent.currentHealth + "\n";
            }
            if (!g.anim.GetBool("Melee")) { fails++; output.WriteLine(log); }
        }
        output.WriteLine("fails " + fails);
    }
}
