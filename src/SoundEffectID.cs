/// <summary>
/// Sound effect keys; None (0) means no sound.
/// </summary>
public enum SoundEffectID {
	None = 0,
	Assemble,
	CoinPickup,
	Gift,
	Greeting,
	Helicopter,
	Horn,
	Jump,
	Legs,
	Pop,
	Yay
}
