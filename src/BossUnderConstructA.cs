/// <summary>
/// Registers the four wreck states for spawn, idle, destroying and death, with no attack states,
/// and leaves PrepareBossPower empty, so this boss sets no power.
/// </summary>
public class BossUnderConstructA : Boss {
    public BossUnderConstructA() {
    }

    public override void InitializeFSMStates() {
        StateList.Add(ePawnState.Battle_Spawn, new WreckStateBattle_Spawn(this));
        StateList.Add(ePawnState.Battle_Idle, new WreckStateBattle_Idle(this));
        StateList.Add(ePawnState.Battle_Destroying, new WreckStateBattle_Destroying(this));
        StateList.Add(ePawnState.Battle_Death, new WreckStateBattle_Death(this));
    }

    public override void PrepareBossPower() {
    }
}
