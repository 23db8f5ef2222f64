#!/usr/bin/env python3
"""Writes blank placeholder content for the game as MonoGame 3.8 DesktopGL .xnb files
under 002_LanguageGame/Content/: a texture is one flat colour picked from a hash of its name
(an "inset" one, drawn by its screens larger than its place as the real art is, keeps a clear border),
a sound is 0.1 s of silence. Files are LZ4-compressed so they stay tiny.
Run: python3 tools/make_placeholders.py   (add a name to ASSETS with one line)"""
import hashlib, os, struct

CONTENT = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "002_LanguageGame", "Content")
SIZES = {"icon": (64, 64), "inset": (64, 64), "picture": (256, 256), "plaque": (128, 96), "screen": (1920, 1080)}
INSET = 10

# Asset names as the code passes them to Content.Load, and their kind: icon, inset, picture, plaque, screen or sound.
ASSETS = [
	("QuestMap1", "screen"), ("QuestMap2", "screen"), ("BattleBackground1", "screen"), ("BattleBackground2", "screen"),
	("MainMenuParty", "picture"), ("DefeatedParty", "picture"), ("Paper", "picture"), ("PlaqueBlueSmall", "plaque"),
	("BluePlank", "picture"), ("GreenPlank", "picture"), ("OrangePlank", "picture"), ("LabelPlankBlue", "picture"),
	("LabelPlankGreen", "picture"), ("PlankBackground", "picture"), ("PlainPlankBackground", "picture"),
	("TreasureChest", "picture"), ("TreasureChestGray", "picture"),
	("LockShadow", "icon"), ("GreenCheck", "icon"), ("Coin", "icon"), ("GoldSmall", "inset"), ("GoldMedium", "inset"),
	("GoldLarge", "inset"), ("GoldHuge", "inset"), ("SmallGems", "inset"), ("SingleGold", "icon"), ("SingleGem", "icon"),
	("RewardStarEmpty", "icon"), ("RewardStarFilled", "icon"), ("QuestsIcon", "icon"), ("IconBackgroundYellow", "icon"),
	("SwordIcon", "icon"), ("BowIcon", "icon"), ("FireballIcon", "icon"), ("PotionIcon", "icon"),
	("FlameSwordIcon", "icon"), ("TripleBowIcon", "icon"), ("HeartUp", "icon"),
	("ArrowDown", "icon"), ("ArrowLeft", "icon"), ("ArrowRight", "icon"), ("ArrowTripleLeft", "icon"), ("ArrowTripleRight", "icon"),
	("Particles\\Heart", "icon"),
	("ManaPotion", "icon"), ("HealthPotion", "icon"), ("IceScroll", "icon"), ("TornadoScroll", "icon"),
	("ResurrectionScroll", "icon"), ("FullResurrectScroll", "icon"), ("HealingRainScroll", "icon"),
	("DragonFireScroll", "icon"), ("LightningScroll", "icon"),
	("LevelDot", "icon"), ("LevelDotCompleted", "icon"), ("QuestIcon1", "icon"), ("QuestIcon2", "icon"),
	("Sounds\\ItemUp", "sound"), ("Sounds\\Nope", "sound"), ("Sounds\\Star1", "sound"), ("Sounds\\Star2", "sound"),
	("Sounds\\Star3", "sound"), ("Sounds\\Treasure1", "sound"), ("Sounds\\Treasure2", "sound"), ("Sounds\\Treasure3", "sound"),
	("Sounds\\Mana Bar Full", "sound"), ("Sounds\\Death", "sound"), ("Sounds\\Footstep", "sound"),
	("Sounds\\Quest Attack", "sound"), ("Sounds\\Fire Start", "sound"), ("MenuSelect", "sound"), ("MenuMove", "sound"),
]


def varint(v):
	out = bytearray()
	while v >= 0x80:
		out.append((v & 0x7F) | 0x80)
		v >>= 7
	out.append(v)
	return bytes(out)


def lz4_block(data):
	"""Greedy LZ4 block compression (4-byte hash of the last position; the last 5 bytes stay literals)."""
	out, seen, n, i, anchor = bytearray(), {}, len(data), 0, 0

	def length(v):
		while v >= 255:
			out.append(255)
			v -= 255
		out.append(v)

	def sequence(literals, match, offset):
		out.append((min(len(literals), 15) << 4) | (min(match - 4, 15) if match else 0))
		if len(literals) >= 15:
			length(len(literals) - 15)
		out.extend(literals)
		if match:
			out.extend(struct.pack("<H", offset))
			if match - 4 >= 15:
				length(match - 19)

	while i < n - 12:
		key = data[i:i + 4]
		j = seen.get(key)
		seen[key] = i
		if j is None or i - j > 0xFFFF:
			i += 1
			continue
		m = 4
		while i + m < n - 5 and data[j + m] == data[i + m]:
			m += 1
		sequence(data[anchor:i], m, i - j)
		i += m
		anchor = i
	sequence(data[anchor:], 0, 0)
	return bytes(out)


def xnb(reader, body):
	name = ("Microsoft.Xna.Framework.Content." + reader).encode()
	# type readers (one, version 0), no shared resources, then the object (reader index 1)
	payload = varint(1) + varint(len(name)) + name + struct.pack("<i", 0) + varint(0) + varint(1) + body
	packed = lz4_block(payload)
	return b"XNBd" + bytes([5, 0x40]) + struct.pack("<II", 14 + len(packed), len(payload)) + packed


def texture(name, kind):
	w, h = SIZES[kind]
	r, g, b = hashlib.md5(name.encode()).digest()[:3]
	inset = INSET if kind == "inset" else 0
	row = bytes(4 * inset) + bytes([r, g, b, 255]) * (w - 2 * inset) + bytes(4 * inset)
	pixels = bytes(4 * w * inset) + row * (h - 2 * inset) + bytes(4 * w * inset)
	# SurfaceFormat.Color (0), width, height, one mip level
	return xnb("Texture2DReader", struct.pack("<iIIII", 0, w, h, 1, len(pixels)) + pixels)


def sound():
	rate, samples = 22050, 2205
	# WAVEFORMATEX: PCM, mono, rate, bytes per second, block align, 16 bits, no extra bytes
	fmt = struct.pack("<HHIIHHH", 1, 1, rate, rate * 2, 2, 16, 0)
	data = bytes(samples * 2)
	return xnb("SoundEffectReader", struct.pack("<I", len(fmt)) + fmt + struct.pack("<I", len(data)) + data
		+ struct.pack("<iii", 0, samples, 100))


for name, kind in ASSETS:
	path = os.path.join(CONTENT, *name.split("\\")) + ".xnb"
	os.makedirs(os.path.dirname(path), exist_ok=True)
	with open(path, "wb") as f:
		f.write(sound() if kind == "sound" else texture(name, kind))
print(f"{len(ASSETS)} placeholders written under {os.path.normpath(CONTENT)}")
