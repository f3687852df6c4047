/// <summary>
/// Enumerates store item keys: seven coin packs, four surv_back entries and surv_back_all.
/// </summary>
public enum ItemStoreKeys{
	coin_pack_1
	,coin_pack_2
	,coin_pack_3
	,coin_pack_4
	,coin_pack_5
	,coin_pack_6
	,coin_pack_7
	,surv_back_1
	,surv_back_2
	,surv_back_3
	,surv_back_4
	,surv_back_all
}
