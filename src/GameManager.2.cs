public enum tossedStates { tossed_held, tossed_tossed, tossed_dead };



public enum slotTypes { slotType_None, slotType_TinyTargets, slotType_GustyWind, slotType_Sandstorm, slotType_Deverified, slotType_Whammy, slotType_MadMods, slotType_BigTargets, slotType_CalmWind, slotType_BigBang, slotType_BirdBombs,
	slotType_ExtraToss,slotType_DeathRoll, slotType_JihadPlus, slotType_BigBucks, slotType_PicklesPower, slotType_RubinOnRye, slotType_OkToBeGay };
