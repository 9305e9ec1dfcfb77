/*
 * Calls MathExt's static helpers directly, without running the player loop, so each expected value
 * can be checked by hand.
 */
using UnityEngine;
using Xunit;

// The MathExt helpers, on objects made in the stand-in.
public class MathExtTests
{
	[Fact]
	public void FormatsTimesAndFindsByUnityEquality()
	{
		// 75.456 s gives one minute, 15 seconds and 45 hundredths, so the hundredths are cut, not
		// rounded; negative times give dashes.
		Assert.Equal("01:15:45", MathExt.formatTime(75.456f));
		Assert.Equal("00:00:00", MathExt.formatTime(0));
		Assert.Equal("--:--:--", MathExt.formatTime(-1));

		Object[] objs = { new GameObject("a"), new GameObject("b") };
		Assert.Equal(1, MathExt.IndexOf(objs, objs[1]));
		Assert.Equal(-1, MathExt.IndexOf(objs, new GameObject("c")));
	}

	[Fact]
	public void MeasuresAnglesLinesAndShadows()
	{
		Assert.Equal(90f, MathExt.Atan2Deg(1, 0), 3);
		Assert.Equal(270f, MathExt.Atan2Deg(-1, 0), 3);
		Assert.Equal(2f, MathExt.DistanceFromLine(new Vector2(1, 2), new Vector2(-5, 0), new Vector2(5, 0)), 4);
		Assert.Equal(2f, MathExt.DistanceFromLine(1, 2, -5, 0, 5, 0), 4);
		// The shadow is offset by 2 and grown by 2 each way.
		Rect r = MathExt.ShadowRect(new Rect(0, 0, 10, 10), 2);
		Assert.Equal(new[] { 2f, 2f, 12f, 12f }, new[] { r.x, r.y, r.width, r.height });
	}
}
