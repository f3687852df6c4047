using System;

/// <summary>
/// Equip events; each raiser checks its delegate for null first.
/// </summary>
public static class InventoryEvents {

    public static Action<string> OnWeaponEquip;
    public static void EquipWeapon(string weaponId) { if (OnWeaponEquip != null) { OnWeaponEquip(weaponId); } }

    public static Action<string> OnAmmoEquiped;
    public static void EquipAmmo(string ammoId) { if (OnAmmoEquiped != null) { OnAmmoEquiped(ammoId); } }
}
