using UnityEngine;
using Xunit;

public class HelperTests : Scene
{
	[Fact]
	public void HpBarStartsFullTakesScaledDamageRegeneratesAndDraws()
	{
		Settings(2f);
		var bar = Bar(recoveryRate: 1f);
		bar.hpTexture = new Texture2D();
		Screen.width = 960;
		Screen.height = 540;
		Run(1, 0f);
		Assert.Equal(10f, bar.currentHp);

		Assert.False(bar.GetDamaged(2f));
		Assert.Equal(6f, bar.currentHp);
		Run(1, .5f);
		Assert.Equal(7f, bar.currentHp, 3);
		Assert.Equal(new Rect(50f, 50f, 250f, 25f), GUI.draws[0].position);
		Assert.Same(bar.hpTexture, GUI.draws[0].image);
		Assert.Equal(-75f, GUI.draws[1].position.width, 3);
	}

	[Fact]
	public void GetDamagedCapsAtMaxAndClampsAtZero()
	{
		Settings(1f);
		var bar = Bar();
		Run(1);
		Assert.False(bar.GetDamaged(-5f));
		Assert.Equal(10f, bar.currentHp);
		Assert.True(bar.GetDamaged(12f));
		Assert.Equal(0f, bar.currentHp);
	}

	static Item MakeItem(out HPBar bar)
	{
		Settings(2f);
		bar = Bar();
		var item = Make("Item", 5f).AddComponent<Item>();
		item.gameObject.AddComponent<Collider>();
		item.boom = new GameObject("Boom", true);
		Run(1);
		bar.currentHp = 2f;
		return item;
	}

	[Fact]
	public void ItemTouchedByThePlayerSpawnsBoomHealsAndIsRemoved()
	{
		var item = MakeItem(out var bar);
		Player(5f);
		Run(1);
		Assert.Equal(8f, bar.currentHp);
		Assert.True(GameObject.Find("Boom(Clone)"));
		Assert.True(item == null);
	}

	[Fact]
	public void ItemTouchedByAnythingElseStays()
	{
		var item = MakeItem(out var bar);
		Make("Rock", 5f).AddComponent<Collider>();
		Run(1);
		Assert.Equal(2f, bar.currentHp);
		Assert.False(GameObject.Find("Boom(Clone)"));
		Assert.True(item != null);
	}

	[Fact]
	public void FaderDrawsThroughTheDelayWaitsAtBlackFadesInAndIsDestroyed()
	{
		var fader = Make("Fader").AddComponent<Fader>();
		fader.blackTexture = new Texture();
		fader.Fade = FadeType.FadeOut;
		fader.fadeTime = 1f;
		fader.delay = .25f;
		fader.fadeInOut = true;
		fader.timeBetweenFades = .5f;
		Run(1, .25f);
		Assert.Equal(new Rect(0f, 0f, 1920f, 1080f), GUI.draws[0].position);
		Run(3, .25f);
		Assert.Equal(FadeType.FadeIn, fader.Fade);
		Assert.Equal(1f, fader.alphaFadeValue);
		Run(1, .25f);
		Assert.Equal(.75f, fader.alphaFadeValue);
		Assert.Equal(.75f, GUI.draws[0].color.a);
		Run(3, .25f);
		Assert.True(fader != null);
		Run(1, .25f);
		Assert.True(fader == null);
	}

	[Fact]
	public void FaderFadeOutRaisesTheAlphaToFull()
	{
		var fader = Make("Fader").AddComponent<Fader>();
		fader.Fade = FadeType.FadeOut;
		fader.alphaFadeValue = .5f;
		fader.fadeTime = 1f;
		fader.delay = 0f;
		Run(2, .25f);
		Assert.Equal(1f, fader.alphaFadeValue);
		Assert.Equal(FadeType.FadeOut, fader.Fade);
	}

	[Fact]
	public void CorpseFadesOverLifeTimeThenIsDestroyed()
	{
		var corpse = Make("Corpse");
		var fade = corpse.AddComponent<FadeDeath>();
		fade.renderers = new Renderer[] { corpse.AddComponent<SkinnedMeshRenderer>() };
		fade.lifeTime = 1f;
		Run(1, .25f);
		Assert.Equal(.75f, corpse.renderer.material.color.a);
		Run(3, .25f);
		Assert.True(corpse == null);
	}

	[Fact]
	public void FollowAndAttachHelpersKeepTheirOffsetsAndRotations()
	{
		var target = Make("Target");
		var locked = Make("Locked", 1f).AddComponent<FollowPosition>();
		locked.target = target.transform;
		locked.lockRotation = true;
		locked.transform.eulerAngles = new Vector3(0f, 10f, 0f);
		var turning = Make("Turning", 0f, 2f).AddComponent<FollowPosition>();
		turning.target = target.transform;
		turning.followTargetRotation = true;
		var held = Make("Held").AddComponent<LockRotation>();
		held.rotation = new Vector3(0f, 90f, 0f);
		var child = Make("Child").AddComponent<OffsetParenting>();
		child.transform.parent = target.transform;
		child.offset = new Vector3(0f, 1f, 0f);
		Run(1);

		target.transform.position = new Vector3(5f, 0f, 5f);
		target.transform.eulerAngles = new Vector3(0f, 30f, 0f);
		held.transform.eulerAngles = Vector3.zero;
		Run(1);
		Assert.Equal(new Vector3(6f, 0f, 5f), locked.transform.position);
		Assert.Equal(10f, locked.transform.eulerAngles.y, 3);
		Assert.Equal(new Vector3(5f, 0f, 7f), turning.transform.position);
		Assert.Equal(30f, turning.transform.eulerAngles.y, 3);
		Assert.Equal(90f, held.transform.eulerAngles.y, 3);
		Assert.Equal(new Vector3(5f, 1f, 5f), child.transform.position);
	}
}
