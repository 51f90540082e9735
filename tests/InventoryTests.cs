/*
 * Checks that the inventory survives a restart of the scene on the same data folder: a saved skin
 * comes back with all its fields and its price. An eq.save holding a serialized ArrayList is
 * refused, which leaves no skins, prints the refusal, and puts a byte-identical copy under backup.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class InventoryTests
{
	[Fact]
	public void savedSkinsLoadBackInANewInventory()
	{
		string data = Harness.start();
		Inventory.getInstance().addSkin(new Skin("AK-47", "Redline", SkinRarity.PINK, SkinCondition.FIELD_TESTED, true, false, "phoenix", 4.2f));

		Harness.start("editor", data);
		Skin skin = Assert.Single(Inventory.getInstance().getSkins());
		Assert.Equal("AK-47 | Redline | PINK | FIELD_TESTED | st:True", skin.toInfoString());
		Assert.Equal(4.2f, skin.getPrice());
	}

	[Fact]
	public void aTypeOutsideTheSaveListIsRefused()
	{
		string data = Harness.start();
		using(FileStream fs = File.Create(Path.Combine(data, "eq.save")))
			new BinaryFormatter().Serialize(fs, new ArrayList { "AK-47" });
		byte[] refused = File.ReadAllBytes(Path.Combine(data, "eq.save"));
		// The refused file is expected to end up in this folder unchanged.
		Directory.CreateDirectory(Path.Combine(data, "backup"));

		Harness.start("editor", data);
		Assert.Empty(Inventory.getInstance().getSkins());
		Assert.True(Harness.printed("Type not allowed in inventory file: System.Collections.ArrayList"));
		Assert.Equal(refused, File.ReadAllBytes(Path.Combine(data, "backup", "eq.save")));
	}
}
