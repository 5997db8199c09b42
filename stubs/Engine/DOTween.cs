// Stand-in for DOTween (DG.Tweening): CenterOnObject imports it and calls nothing, so one
// placeholder type.
namespace DG.Tweening
{
	public static class DOTween { }
}
