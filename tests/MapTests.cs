using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : SceneTest {
	[Fact]
	public void LoadingFinishStartPlacesEachVenueAndMapSprite() {
		Load();

		MapVenue[] venues = All<MapVenue>().OrderBy(v => v.venueIndex).ToArray();
		Assert.Equal(2, venues.Length);
		Assert.Equal(new Vector3(-2, 1), venues[0].transform.position);
		Assert.Equal(new Vector2(2.5f, 2), venues[1].GetComponent<BoxCollider2D>().size);
		Assert.Equal("map_venue1", venues[1].GetComponent<SpriteRenderer>().sprite.name);
		MapVenueLabel label = All<MapVenueLabel>().Single(l => l.mapVenue == venues[1]);
		Assert.Equal("Market", label.nameText.text);
		Assert.Equal(new Vector3(3, 3.5f), label.transform.position);

		MapSprite[] sprites = scene.map.GetComponentsInChildren<MapSprite>();
		Assert.Equal(new[] { "map_fog", "map_fog_small" }, sprites.Select(s => s.spriteRenderer.sprite.name));
		Assert.Equal(new Vector3(4, 1, 0.1f), sprites[1].transform.position);
	}
}
