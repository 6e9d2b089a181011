// a quest piece that a button or a target works: aBaffle, aDoor, aEndRound, aGates
public interface IButton
{
	void Action();
	void Action(float @params);
	void Recoil();
}
