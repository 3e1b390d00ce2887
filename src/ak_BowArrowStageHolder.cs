/// <summary>
/// Stage prefab holder that also initialises the shared ak_BowArrowCamera during Init.
/// </summary>
public class ak_BowArrowStageHolder: ak_NGUIPrefabHolder {
	public ak_BowArrowStageHolder(string prefabName) : base(prefabName) {
	}

	public override void Init () {
		base.Init ();

		jalriNor.Unity.SingletonScript<ak_BowArrowCamera>.Instance.Init();
	}
}
