// Stand-in for the DOTween package: levelloader names its namespace and calls nothing of it.
namespace DG.Tweening { }
