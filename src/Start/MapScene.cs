using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// 02_Map: the five episode photos in a row at the top, each with its 8 chapter stars below it
	/// (the fourth, the hidden-object chapter, is a bottle: "Botle"); episodes 1..4 have the spiral
	/// that opens on the photo when the episode before is done. The sphere in the middle (its
	/// reflection takes the current episode's texture), the flying star (MapStarController, from
	/// the sphere to the star just won), and the buttons: Menu at the bottom left, Shop and Play
	/// at the bottom right. The pictures are art the repository lacks; each photo and star carries
	/// a text in its place.
	/// </summary>
	public static void Map()
	{
		MainCamera();

		Transform t = Node("Map", null, Vector3.zero).transform;
		Transform sphereAnchor = Node("SphereAnchor", t, new Vector3(0f, -1.0f, 0f)).transform;
		ButtonShared sphere = Button<ButtonShared>("Sphere", sphereAnchor, new Vector3(0f, 0f, 0.5f), new Vector3(2f, 2f, 0.1f));
		MeshRenderer reflection = Sprite("SphereReflection", sphereAnchor, new Vector3(0f, 0f, 0.4f));

		List<MapPhotoController> photos = new List<MapPhotoController>();
		List<Texture> sphereTextures = new List<Texture>();
		for (int level = 0; level < CGameData.totalEpisodes; level++)
		{
			Transform photo = Node("Photo" + level, t, new Vector3(-4f + 2f * level, 1.8f, 0.5f)).transform;
			MapPhotoController controller = photo.gameObject.AddComponent<MapPhotoController>();
			controller.photoGray = Text("PhotoGray", photo, Vector3.zero, "[episode " + (level + 1) + ", grey]").transform;
			controller.photoColor = Text("PhotoColor", photo, Vector3.zero, "[episode " + (level + 1) + ", colour]").transform;
			controller.stars = new List<Transform>();
			for (int chapter = 0; chapter < CGameData.chaptersPerEpisode; chapter++)
			{
				string name = chapter == 3 ? "Botle" : "Star" + chapter;
				Vector3 at = new Vector3(-0.7f + 0.2f * chapter, -0.9f, -0.1f);
				controller.stars.Add(Text(name, photo, at, chapter == 3 ? "b" : "*").transform);
			}
			if (level > 0)
			{
				Text("Spirala", photo, new Vector3(0f, 0f, -0.05f), "[spiral]");
			}
			photos.Add(controller);
			sphereTextures.Add(Resources.Load("Textures/Map/Sphere" + level, typeof(Texture)) as Texture);
		}

		Transform flying = Node("FlyingStar", null, sphereAnchor.position + new Vector3(0f, 0f, -1f)).transform;
		Text("Image", Node("Star", flying, Vector3.zero).transform, Vector3.zero, "*");
		Text("Image", Node("Botle", flying, Vector3.zero).transform, Vector3.zero, "b");
		Node("Particles", flying, Vector3.zero).AddComponent<ParticleEmitter>();
		MapStarController stars = flying.gameObject.AddComponent<MapStarController>();
		stars.startPosition = Node("StarStart", sphereAnchor, new Vector3(0f, 0f, -1f)).transform;
		stars.soundNewLevel = Resources.Load("Audio/Sounds/NewLevel", typeof(AudioClip)) as AudioClip;

		Vector3 size = new Vector3(2f, 0.6f, 0.1f);
		ButtonShared menu = Button<ButtonShared>("ButtonMenu", t, new Vector3(-3.8f, -3.2f, -0.1f), size);
		ButtonShared shop = Button<ButtonShared>("ButtonShop", t, new Vector3(1.6f, -3.2f, -0.1f), size);
		ButtonShared play = Button<ButtonShared>("ButtonPlay", t, new Vector3(3.8f, -3.2f, -0.1f), size);

		MapController map = t.gameObject.AddComponent<MapController>();
		map.starsController = stars;
		map.listOfPhotoControllers = photos;
		map.sphereTextures = sphereTextures;
		map.sphereReflection = reflection;
		map.soundInitScene = Resources.Load("Audio/Sounds/MapInit", typeof(AudioClip)) as AudioClip;
		map.sphereButton = sphere;
		map.playButton = play;
		map.menuButton = menu;
		map.shopButton = shop;
	}
}
