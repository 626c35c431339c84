/*
 * Keeps one persistent object that, in Awake, reads the device language and fills the static
 * common_language table with 197 interface strings. The strings come from the built-in English or
 * French table, or from the XML TextAsset set for one of seventeen other languages. Any language
 * not on that list falls back to English. Other scripts read text only through get_string with a
 * fixed index, so each index must mean the same phrase in every table. The first instance to wake
 * survives scene loads, and later copies destroy themselves.
 */
using UnityEngine;

public class LanguageScript : MonoBehaviour {
	
	/// <summary>
	/// Per-language tables. In this class only interface_en and interface_fr are ever filled; the
	/// XML languages are written straight into common_language instead.
	/// </summary>
	public static string[] interface_en, interface_fr, interface_ar, interface_chS, interface_chT, interface_da, interface_du, interface_ge, interface_he, interface_hi, interface_in, interface_it, interface_ja, interface_ko, interface_po, interface_ru, interface_sp, interface_sw, interface_tu;
	
	/// <summary>
	/// Table that get_string reads. After Define_english or Define_french it is the same array
	/// object as interface_en or interface_fr, not a copy, so a write through either name shows in
	/// both. It is null until one of the Define methods has run.
	/// </summary>
	public static string[] common_language;
	
	/// <summary>
	/// One XML asset per language that Define_Others can load. The `string` elements in each file,
	/// taken in document order, give entries 0 to 196. Define_Others dereferences the field without
	/// a check, so the asset for the device language must be set on the component.
	/// </summary>
	public TextAsset ar_xml, chS_xml, chT_xml, da_xml, du_xml, ge_xml, he_xml, hi_xml, in_xml, it_xml, ja_xml, ko_xml, po_xml, ru_xml, sp_xml, sw_xml, tu_xml;
	
	/// <summary>
	/// Set by the first instance to wake and shared by all instances because it is static. Nothing
	/// here sets it back to false, so every later instance takes the destroy branch in Awake.
	/// </summary>
	private static bool exist;
	/// <summary>
	/// Number of entries in every table, so valid indices run from 0 to 196. To add a string, raise
	/// this value and add the entry at the same index in both built-in tables and in every XML
	/// file. Otherwise Define_Others throws on the shorter files.
	/// </summary>
	private int size = 197;
	/// <summary>
	/// Name of the device language as returned by SystemLanguage.ToString, such as "French" or
	/// "ChineseSimplified". Define_Others reads it to pick the XML file.
	/// </summary>
	private static string language = string.Empty;
	
	/// <summary>
	/// Runs once per instance. It sets up the singleton first, then builds the string table that
	/// get_string serves for the rest of the session.
	/// </summary>
	void Awake () {
		
		if(exist == false){
			exist = true;
			DontDestroyOnLoad(gameObject);
		}else{
			// DestroyImmediate removes the duplicate object at once, but the rest of Awake still
			// executes. The duplicate therefore detects the language again and rebuilds the same
			// static table.
			DestroyImmediate(gameObject);	
		}
		
        // Uses the SystemLanguage enum name, so French gives "French" and Chinese gives
        // "ChineseSimplified" or "ChineseTraditional". A device reporting "English", "Unknown" or
        // any other name reaches the English branch.
        language = Application.systemLanguage.ToString();

        // French has no XML asset; its text is compiled into Define_french.
        if (language == "French") {
            Define_french();
        } else if (language == "Arabic" || language == "ChineseSimplified" || language == "ChineseTraditional" || language == "Danish" || language == "Dutch" || language == "German" || language == "Hebrew" || language == "Hindi" || language == "Indonesian" || language == "Italian" || language == "Japanese" || language == "Korean" || language == "Portuguese" || language == "Russian" || language == "Spanish" || language == "Swedish" || language == "Turkish") {
            Define_Others();
        } else {
            Define_english();
        }
	}
		
	void Start () {
	}
	
	/// <summary>
	/// Allocates a fresh 197-entry array, fills every index and makes it the active table. Calling
	/// it again replaces the array, but text already placed in the UI is not updated here.
	/// </summary>
	public void Define_english(){
		interface_en = new string[size];
		/*** LOBBY
		 ***/
		interface_en[ 0 ] = "Character creation";
		interface_en[ 1 ] = "Cube color";
		interface_en[ 2 ] = "Hair";
		interface_en[ 3 ] = "Hair color";
		interface_en[ 4 ] = "Face";
		interface_en[ 5 ] = "Weapon";
		interface_en[ 6 ] = "Pseudo";
		interface_en[ 7 ] = "Accept";
		interface_en[ 8 ] = "PvP";
		interface_en[ 9 ] = "online";
		interface_en[ 10 ] = "PLAY";
		interface_en[ 11 ] = "Abilities";
		interface_en[ 12 ] = "Accuracy";
		interface_en[ 13 ] = "Fire rate";
		interface_en[ 14 ] = "Mobility";
		// LobbyScript appends a space, a number and "%" to entries 15, 16 and 17, for example
		// "Increase your move speed by 12%". These entries must therefore read as phrases that end
		// just before a number.
		interface_en[ 15 ] = "Increase the speed projectile by";
		interface_en[ 16 ] = "Increase your loading speed by";
		interface_en[ 17 ] = "Increase your move speed by";
		// The thresholds in these three quest texts, 3 wins, 25 kills and 10 games, are the same
		// numbers that LobbyScript.ChangeText checks. Changing one side alone makes the displayed
		// quest and the completion count disagree.
		interface_en[ 18 ] = "Win 3 games.";
		interface_en[ 19 ] = "Kill 25 players.";
		interface_en[ 20 ] = "Play 10 games.";
		interface_en[ 21 ] = "Collect";
		interface_en[ 22 ] = "Select a online mode";
		interface_en[ 23 ] = "Normal";
		interface_en[ 24 ] = "1 vs 1";
		interface_en[ 25 ] = "Arena";
		interface_en[ 26 ] = "Smash";
		interface_en[ 27 ] = "4 players";
		interface_en[ 28 ] = "Game";
		interface_en[ 29 ] = "Wins bonus";
		interface_en[ 30 ] = "Bonus boost";
		interface_en[ 31 ] = "TOTAL EXPERIENCE";
		interface_en[ 32 ] = "NEXT REWARD";
		interface_en[ 33 ] = "Victory";
		interface_en[ 34 ] = "Defeat";
		interface_en[ 35 ] = "Equip";
		interface_en[ 36 ] = "Sell";
		interface_en[ 37 ] = "Buy";
		interface_en[ 38 ] = "Chest";
		interface_en[ 39 ] = "Chests";
		interface_en[ 40 ] = "Arena's rewards";
		interface_en[ 41 ] = "Wins";
		interface_en[ 42 ] = "Participate";
		interface_en[ 43 ] = "The longer your last, the better your prize will be !";
		interface_en[ 44 ] = "Open chests";
		interface_en[ 45 ] = "Shop";
		interface_en[ 46 ] = "Inventory";
		interface_en[ 47 ] = "Quests";
		interface_en[ 48 ] = "More";
		interface_en[ 49 ] = "Bow";
		interface_en[ 50 ] = "Slingshot";
		interface_en[ 51 ] = "Axe";
		interface_en[ 52 ] = "Can";
		interface_en[ 53 ] = "Crossbow";
		interface_en[ 54 ] = "Kunai";
		interface_en[ 55 ] = "Romain's lance";
		interface_en[ 56 ] = "Military knife";
		interface_en[ 57 ] = "Shuriken";
		interface_en[ 58 ] = "Sucker";
		interface_en[ 59 ] = "Water balloon";
		interface_en[ 60 ] = "Brolaf";
		interface_en[ 61 ] = "Slash hood";
		interface_en[ 62 ] = "Cap";
		interface_en[ 63 ] = "Helicopter";
		interface_en[ 64 ] = "Douli";
		interface_en[ 65 ] = "Rick's cap";
		interface_en[ 66 ] = "Feather's cap";
		interface_en[ 67 ] = "Jolas's helmet";
		interface_en[ 68 ] = "Julius";
		interface_en[ 69 ] = "Galea";
		interface_en[ 70 ] = "Scandi";
		interface_en[ 71 ] = "Cowl";
		interface_en[ 72 ] = "Sheng";
		interface_en[ 73 ] = "Cigar";
		interface_en[ 74 ] = "The Star Sheriffs";
		interface_en[ 75 ] = "Necklace";
		interface_en[ 76 ] = "Indian";
		interface_en[ 77 ] = "Lollipop";
		interface_en[ 78 ] = "Knight";
		interface_en[ 79 ] = "Mustache";
		interface_en[ 80 ] = "Roman";
		interface_en[ 81 ] = "Viking's beard";
		// LobbyScript shows this entry followed by a space and the player's level, for example
		// "Level 7".
		interface_en[ 82 ] = "Level";
		interface_en[ 83 ] = "leave";
		interface_en[ 84 ] = "Waiting for player...";
		interface_en[ 85 ] = "Score";
		interface_en[ 86 ] = "loading...";
		interface_en[ 87 ] = "LEVEL UP !";
		interface_en[ 88 ] = "Gold earned !";
		interface_en[ 89 ] = "Chest earned !";
		interface_en[ 90 ] = "You receive your chest !";
		interface_en[ 91 ] = "Yes";
		interface_en[ 92 ] = "No";
		interface_en[ 93 ] = "Do you want to leave Fight Kub ?";
		interface_en[ 94 ] = "Please enter a name.";
		interface_en[ 95 ] = "Settings";
		interface_en[ 96 ] = "Rate us !";
		interface_en[ 97 ] = "Sound";
		interface_en[ 98 ] = "Low connection issue";
		interface_en[ 99 ] = "Retry";
		interface_en[ 100 ] = "Your ping is too high to play comfortably. The maximum ping allow is 150.";
		interface_en[ 101 ] = "Play with friends";
		interface_en[ 102 ] = "Create game";
		interface_en[ 103 ] = "Join game";
		interface_en[ 104 ] = "Key";
		interface_en[ 105 ] = "Launch";
		interface_en[ 106 ] = "Error";
		interface_en[ 107 ] = "Update";
		interface_en[ 108 ] = "You have to update the game to be able to play.";
		interface_en[ 109 ] = "100% experience and gold bonus.";
		interface_en[ 110 ] = "Bonus";
		interface_en[ 111 ] = "7 days";
		interface_en[ 112 ] = "30 days";
		interface_en[ 113 ] = "Active";
		interface_en[ 114 ] = "Connection lost.";
		interface_en[ 115 ] = "Connection issue";
		interface_en[ 116 ] = "No internet connection detected.";
		// Entries 117 and 118 contain the C# escape \b, which is a backspace character (U+0008),
		// between their sentences. It is stored in the string as that character.
		interface_en[ 117 ] = "Welcome on Fight Kub. \b Use the left joystick to move. \b Pick Up all stars.";
		interface_en[ 118 ] = "Use the right joystick to shoot the targets. \b Release the joystick in the right direction to shoot the targets.";
		interface_en[ 119 ] = "You can load your shoot while you aim.";
		interface_en[ 120 ] = "Congratulation, you are now ready to fight other players around the world !";
		interface_en[ 121 ] = "FINISH !";
		interface_en[ 122 ] = "Hello new warrior, we need to buy a chest to find new stuff ! ";
		interface_en[ 123 ] = "Now we need to open our chest to discover what we get.";
		interface_en[ 124 ] = "Open your inventory to equip your new equipment.";
		interface_en[ 125 ] = "You can complete quest to win golds. You can use gold for buying chest and arena pass.";
		interface_en[ 126 ] = "Different mode for fighting other player, but only arena allow you to win great prices !";
		interface_en[ 127 ] = "Let's fight !";
		interface_en[ 128 ] = "Later";
		interface_en[ 129 ] = "Do you wanna rate Fight Kub ?";
		interface_en[ 130 ] = "Daily reward";
		interface_en[ 131 ] = "Day";
		interface_en[ 132 ] = "Play daily for consecutive rewards";
		interface_en[ 133 ] = "Play offline";
		interface_en[ 134 ] = "First to 3";
		interface_en[ 135 ] = "First to 6";
		interface_en[ 136 ] = "Inside a chest";
		interface_en[ 137 ] = "When you open a chest, you can find a weapon, a torso or a helmet.";
		interface_en[ 138 ] = "The stars define the quality of an item.";
		interface_en[ 139 ] = "Duel";
		interface_en[ 140 ] = "Next update.";
		interface_en[ 141 ] = "Ranked";
		interface_en[ 142 ] = "Join us !";
		interface_en[ 143 ] = "Legendary stuff";
		interface_en[ 144 ] = "Player versus player";
		interface_en[ 145 ] = "Invit a friend";
		interface_en[ 146 ] = "Continue";
		interface_en[ 147 ] = "Rating";
		interface_en[ 148 ] = "Once a day, consecutive wins improve your rewards.";
		interface_en[ 149 ] = "You have been promoted !";
		interface_en[ 150 ] = "Your reward !";
		interface_en[ 151 ] = "Stats";
		interface_en[ 152 ] = "Kills";
		interface_en[ 153 ] = "Deaths";
		interface_en[ 154 ] = "Projectiles";
		interface_en[ 155 ] = "Jumps";
		interface_en[ 156 ] = "Game time";
		interface_en[ 157 ] = "New chest";
		interface_en[ 158 ] = "Your reward is available !";
		interface_en[ 159 ] = "Astronaut suit";
		interface_en[ 160 ] = "Bone suit";
		interface_en[ 161 ] = "Egyptian suit";
		interface_en[ 162 ] = "Hockey suit";
		interface_en[ 163 ] = "JS banana";
		interface_en[ 164 ] = "Eye patch";
		interface_en[ 165 ] = "Police shield";
		interface_en[ 166 ] = "Pumpkin suit";
		interface_en[ 167 ] = "Vaudou suit";
		interface_en[ 168 ] = "Astronaut helmet";
		interface_en[ 169 ] = "Bone helmet";
		interface_en[ 170 ] = "Egyptian helmet";
		interface_en[ 171 ] = "Police helmet";
		interface_en[ 172 ] = "Hockey helmet";
		interface_en[ 173 ] = "Pan helmet";
		interface_en[ 174 ] = "Pirate helmet";
		interface_en[ 175 ] = "Pumpkin helmet";
		interface_en[ 176 ] = "Vaudou helmet";
		interface_en[ 177 ] = "Laser of astronaut";
		interface_en[ 178 ] = "Dagger of bone";
		interface_en[ 179 ] = "Broom";
		interface_en[ 180 ] = "Cleaner of toilet";
		interface_en[ 181 ] = "Cleaver";
		interface_en[ 182 ] = "Mace";
		interface_en[ 183 ] = "Needle";
		interface_en[ 184 ] = "Gun of pirate";
		interface_en[ 185 ] = "Lance of egyptian";
		// Entries 186 to 188 are short unit labels and are identical in both built-in tables.
		interface_en[ 186 ] = "h";
		interface_en[ 187 ] = "min";
		interface_en[ 188 ] = "sec";
		interface_en[ 189 ] = "Games played";
		interface_en[ 190 ] = "Damage";
		interface_en[ 191 ] = "Life";
		interface_en[ 192 ] = "Armor";
		interface_en[ 193 ] = "Remove ads";
		interface_en[ 194 ] = "Next in";
		interface_en[ 195 ] = "Free chest";
        interface_en[ 196 ] = "Open";

		// Shares the array instead of copying it, so get_string immediately serves the English
		// entries.
		common_language = interface_en;
	}
	
    /// <summary>
    /// Same index layout as Define_english: each index holds the French text for the English entry
    /// at that index. Entries 8, 9, 24, 26 and 186 to 188 are kept the same as in English.
    /// </summary>
    public void Define_french() {
		
		// New array each call, so an earlier English table held in interface_en is left untouched.
		interface_fr = new string[size];	
		/*** LOBBY
		 ***/
		interface_fr[ 0 ] = "Création d'un personnage";
		interface_fr[ 1 ] = "Couleur du cube";
		interface_fr[ 2 ] = "Cheveux";
		interface_fr[ 3 ] = "Couleur cheveux";
		interface_fr[ 4 ] = "Visage";
		interface_fr[ 5 ] = "Arme";
		interface_fr[ 6 ] = "Pseudo";
		interface_fr[ 7 ] = "Accepter";
		interface_fr[ 8 ] = "PvP";
		interface_fr[ 9 ] = "online";
		interface_fr[ 10 ] = "JOUER";
		interface_fr[ 11 ] = "Capacités";
		interface_fr[ 12 ] = "Précision";
		interface_fr[ 13 ] = "Vitesse de tir";
		interface_fr[ 14 ] = "Mobilité";
		interface_fr[ 15 ] = "Augmente la vitesse de vos projectiles de";
		interface_fr[ 16 ] = "Augmente votre vitesse de chargement de";
		interface_fr[ 17 ] = "Augmente votre vitesse de déplacement de";
		interface_fr[ 18 ] = "Gagner 3 parties.";
		interface_fr[ 19 ] = "Tuer 25 joueurs.";
		interface_fr[ 20 ] = "Jouer 10 parties.";
		interface_fr[ 21 ] = "Collecter";
		interface_fr[ 22 ] = "Selectionner un mode online";
		interface_fr[ 23 ] = "Normal";
		interface_fr[ 24 ] = "1 vs 1";
		interface_fr[ 25 ] = "Arène";
		interface_fr[ 26 ] = "Smash";
		interface_fr[ 27 ] = "4 joueurs";
		interface_fr[ 28 ] = "Partie";
		interface_fr[ 29 ] = "Bonus de victoire";
		interface_fr[ 30 ] = "Bonus de boost";
		interface_fr[ 31 ] = "EXPERIENCE TOTAL";
		interface_fr[ 32 ] = "PROCHAINE RECOMPENSE";
		interface_fr[ 33 ] = "Victoire";
		interface_fr[ 34 ] = "Défaite";
		interface_fr[ 35 ] = "Equiper";
		interface_fr[ 36 ] = "Vendre";
		interface_fr[ 37 ] = "Acheter";
		interface_fr[ 38 ] = "Coffre";
		interface_fr[ 39 ] = "Coffres";
		interface_fr[ 40 ] = "Récompenses d'arènes";
		interface_fr[ 41 ] = "Victoires";
		interface_fr[ 42 ] = "Participer";
		interface_fr[ 43 ] = "Plus vous gagnerez de matchs, plus la récompense sera intéressante !";
		interface_fr[ 44 ] = "Ouvrir coffres";
		interface_fr[ 45 ] = "Magasin";
		interface_fr[ 46 ] = "Inventaire";
		interface_fr[ 47 ] = "Quetes";
		interface_fr[ 48 ] = "Plus";
		interface_fr[ 49 ] = "Arc";
		interface_fr[ 50 ] = "Lance pierre";
		interface_fr[ 51 ] = "Hache";
		interface_fr[ 52 ] = "Canette";
		interface_fr[ 53 ] = "Arbalète";
		interface_fr[ 54 ] = "Kunai";
		interface_fr[ 55 ] = "Lance romaine";
		interface_fr[ 56 ] = "Couteau militaire";
		interface_fr[ 57 ] = "Shuriken";
		interface_fr[ 58 ] = "Ventouse";
		interface_fr[ 59 ] = "Bombe à eau";
		interface_fr[ 60 ] = "Brolaf";
		interface_fr[ 61 ] = "Slash hood";
		interface_fr[ 62 ] = "Casquette";
		interface_fr[ 63 ] = "Hélicoptère";
		interface_fr[ 64 ] = "Douli";
		interface_fr[ 65 ] = "Chapeau de Rick";
		interface_fr[ 66 ] = "Chapeau de plumes";
		interface_fr[ 67 ] = "Casque de Jolas";
		interface_fr[ 68 ] = "Julius";
		interface_fr[ 69 ] = "Galea";
		interface_fr[ 70 ] = "Scandi";
		interface_fr[ 71 ] = "Cagoule";
		interface_fr[ 72 ] = "Sheng";
		interface_fr[ 73 ] = "Cigar";
		interface_fr[ 74 ] = "L'étoiles du shérif";
		interface_fr[ 75 ] = "Collier";
		interface_fr[ 76 ] = "Indien";
		interface_fr[ 77 ] = "Sucette";
		interface_fr[ 78 ] = "Chevalier";
		interface_fr[ 79 ] = "Moustache";
		interface_fr[ 80 ] = "Romain";
		interface_fr[ 81 ] = "Barbe viking";
		interface_fr[ 82 ] = "Level";
		interface_fr[ 83 ] = "Quitter";
		interface_fr[ 84 ] = "En attente de joueurs...";
		interface_fr[ 85 ] = "Score";
		interface_fr[ 86 ] = "chargement...";
		interface_fr[ 87 ] = "LEVEL UP !";
		interface_fr[ 88 ] = "Pieces d'or gagnés !";
		interface_fr[ 89 ] = "Coffre gagné !";
		interface_fr[ 90 ] = "Vous avez reçu un coffre !";
		interface_fr[ 91 ] = "Oui";
		interface_fr[ 92 ] = "Non";
		interface_fr[ 93 ] = "Voulez-vous quitter Fight Kub ?";
		interface_fr[ 94 ] = "Entrer un nom.";
		interface_fr[ 95 ] = "Options";
		interface_fr[ 96 ] = "Notez nous !";
		interface_fr[ 97 ] = "Son";
		interface_fr[ 98 ] = "Connexion trop faible";
		interface_fr[ 99 ] = "Réessayer";
		interface_fr[ 100 ] = "Votre ping est trop haut pour jouer confortablement. Le ping maximum est de 150.";
		interface_fr[ 101 ] = "Jouer avec des amis";
		interface_fr[ 102 ] = "Créer";
		interface_fr[ 103 ] = "Rejoindre";
		interface_fr[ 104 ] = "Clé";
		interface_fr[ 105 ] = "Lancer";
		interface_fr[ 106 ] = "Erreur";
		interface_fr[ 107 ] = "Mise à jour";
		interface_fr[ 108 ] = "Vous devez mettre le jeu à jour pour jouer.";
		interface_fr[ 109 ] = "100% experience et or bonus";
		interface_fr[ 110 ] = "Bonus";
		interface_fr[ 111 ] = "7 jours";
		interface_fr[ 112 ] = "30 jours";
		interface_fr[ 113 ] = "Actif";
		interface_fr[ 114 ] = "Connexion perdue.";
		interface_fr[ 115 ] = "Problème de connexion";
		interface_fr[ 116 ] = "Aucune connexion internet détecté.";
		interface_fr[ 117 ] = "Bienvenue dans Fight Kub. \b Utiliser le joystick de gauche pour vous deplacer. \b Ramasser toutes les étoiles.";
		interface_fr[ 118 ] = "Utiliser le joystick de droite pour tirer sur les cibles. \b Relachez le joystick dans la bonne direction pour tirer sur les cibles";
		interface_fr[ 119 ] = "Vous pouvez charger votre tir pendant que vous visez.";
		interface_fr[ 120 ] = "Félicitation, vous êtes maintenant prêt à lutter contre d'autres joueurs dans le monde entier!";
		interface_fr[ 121 ] = "FINI !";
		interface_fr[ 122 ] = "Bonjour guerrier, nous avons besoin d'acheter un coffre pour recevoir de nouvelles armes et armures!";
		interface_fr[ 123 ] = "Maintenant allons l'ouvrir pour découvrir ce qui se cache à l'intèrieur !";
		interface_fr[ 124 ] = "Ouvre ton inventaire pour équiper ton nouvel objet.";
		interface_fr[ 125 ] = "Tu peux compléter des missions pour recevoir de l'or. L'or te permet d'acheter des coffres et des tickets pour l'arène.";
		interface_fr[ 126 ] = "Différent mode de jeu pour combattre les joueurs du monde entier, mais seulement l'arène te permet de recevoir d'incroyables récompenses !";
		interface_fr[ 127 ] = "Au combat !";
		interface_fr[ 128 ] = "Plus tard";
		interface_fr[ 129 ] = "Voulez-vous noter Fight Kub ?";
		interface_fr[ 130 ] = "Récompense quotidienne";
		interface_fr[ 131 ] = "Jour";
		interface_fr[ 132 ] = "Jouer chaque jour pour recevoir les récompenses";
		interface_fr[ 133 ] = "Jouer hors ligne";
		interface_fr[ 134 ] = "Premier en 3";
		interface_fr[ 135 ] = "Premier en 6";
		interface_fr[ 136 ] = "A l'intèrieur d'un coffre";
		interface_fr[ 137 ] = "Quand vous ouvrez un coffre, il peut y avoir une arme, un torse ou encore un casque.";
		interface_fr[ 138 ] = "Les étoiles définissent la qualité d'un objet.";
		interface_fr[ 139 ] = "Duel";
		interface_fr[ 140 ] = "Prochaine mise à jour.";
		interface_fr[ 141 ] = "Classé";
		interface_fr[ 142 ] = "Rejoins-nous !";
		interface_fr[ 143 ] = "Légendaire";
		interface_fr[ 144 ] = "Joueur contre joueur";
		interface_fr[ 145 ] = "Invite un ami";
		interface_fr[ 146 ] = "Continuer";
		interface_fr[ 147 ] = "Classement";
		interface_fr[ 148 ] = "Une fois par jour, les victoires consécutives améliorent vos récompenses.";
		interface_fr[ 149 ] = "Vous avez été promu !";
		interface_fr[ 150 ] = "Vos récompenses !";
		interface_fr[ 151 ] = "Statistiques";
		interface_fr[ 152 ] = "Tués";
		interface_fr[ 153 ] = "Morts";
		interface_fr[ 154 ] = "Projectiles";
		interface_fr[ 155 ] = "Sauts";
		interface_fr[ 156 ] = "Temps de jeu";
		interface_fr[ 157 ] = "Nouveau coffre";
		interface_fr[ 158 ] = "Votre récompense est maintenant disponible!";
		interface_fr[ 159 ] = "Combinaison d'astronaute";
		interface_fr[ 160 ] = "Machoire en os";
		interface_fr[ 161 ] = "Armure d'égyptien";
		interface_fr[ 162 ] = "Costume de Hockey";
		interface_fr[ 163 ] = "La banane à JS";
		interface_fr[ 164 ] = "Cache-oeil";
		interface_fr[ 165 ] = "Bouclier de la police";
		interface_fr[ 166 ] = "Costume de citrouille";
		interface_fr[ 167 ] = "Menton vaudou";
		interface_fr[ 168 ] = "Casque d'astronaute";
		interface_fr[ 169 ] = "Casque en os";
		interface_fr[ 170 ] = "Casque d'égyptien";
		interface_fr[ 171 ] = "Casque de police";
		interface_fr[ 172 ] = "Casque de Hockey";
		interface_fr[ 173 ] = "Casque de pan";
		interface_fr[ 174 ] = "Chapeau pirate";
		interface_fr[ 175 ] = "Chapeau citrouille";
		interface_fr[ 176 ] = "Masque vaudou";
		interface_fr[ 177 ] = "Pistolet laser";
		interface_fr[ 178 ] = "Dague en os";
		interface_fr[ 179 ] = "Balai";
		interface_fr[ 180 ] = "Nettoyeur";
		interface_fr[ 181 ] = "Couperet";
		interface_fr[ 182 ] = "Masse";
		interface_fr[ 183 ] = "Aiguille";
		interface_fr[ 184 ] = "Pistolet pirate";
		interface_fr[ 185 ] = "Lance égyptienne";
		interface_fr[ 186 ] = "h";
		interface_fr[ 187 ] = "min";
		interface_fr[ 188 ] = "sec";
		interface_fr[ 189 ] = "Parties jouées";
		interface_fr[ 190 ] = "Dégats";
		interface_fr[ 191 ] = "Vie";
		interface_fr[ 192 ] = "Armure";
		interface_fr[ 193 ] = "Supprimer les pubs";
		interface_fr[ 194 ] = "Prochain dans";
		interface_fr[ 195 ] = "Coffre gratuit";
        interface_fr[ 196 ] = "Ouvrir";

		// From here on, get_string returns French text, and interface_fr and common_language refer
		// to the same array.
		common_language = interface_fr;
	}

    /// <summary>
    /// Parses the TextAsset that matches language. It then copies the inner text of the first 197
    /// `string` elements into a new common_language array, so the third such element becomes entry
    /// 2. The interface_en and interface_fr arrays are not touched by the XML path.
    /// XmlDocument.LoadXml throws an XmlException if the asset text is not well-formed XML.
    /// </summary>
    public void Define_Others() {
        // A new document is built on every call and is not kept after the method returns.
        System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();

        // Each branch reads the TextAsset's text and parses it in place. Adding a language means
        // adding a field, a branch here and the name in Awake's list.
        if (language == "Arabic") {
            xmldoc.LoadXml(ar_xml.text);
        } else if (language == "ChineseSimplified") {
            xmldoc.LoadXml(chS_xml.text);
        } else if (language == "ChineseTraditional") {
            xmldoc.LoadXml(chT_xml.text);
        } else if (language == "Danish") {
            xmldoc.LoadXml(da_xml.text);
        } else if (language == "Dutch") {
            xmldoc.LoadXml(du_xml.text);
        } else if (language == "German") {
            xmldoc.LoadXml(ge_xml.text);
        } else if (language == "Hebrew") {
            xmldoc.LoadXml(he_xml.text);
        } else if (language == "Hindi") {
            xmldoc.LoadXml(hi_xml.text);
        } else if (language == "Indonesian") {
            xmldoc.LoadXml(in_xml.text);
        } else if (language == "Italian") {
            xmldoc.LoadXml(it_xml.text);
        } else if (language == "Japanese") {
            xmldoc.LoadXml(ja_xml.text);
        } else if (language == "Korean") {
            xmldoc.LoadXml(ko_xml.text);
        } else if (language == "Portuguese") {
            xmldoc.LoadXml(po_xml.text);
        } else if (language == "Russian") {
            xmldoc.LoadXml(ru_xml.text);
        } else if (language == "Spanish") {
            xmldoc.LoadXml(sp_xml.text);
        } else if (language == "Swedish") {
            xmldoc.LoadXml(sw_xml.text);
        } else if (language == "Turkish") {
            xmldoc.LoadXml(tu_xml.text);
        } else {
            Define_english();
        }

        // GetElementsByTagName matches `string` elements at any depth and returns them in document
        // order. Only the element name and position matter, not any nesting or attributes, and
        // elements after the 197th are ignored.
        System.Xml.XmlNodeList nodes = xmldoc.GetElementsByTagName("string");
        // Allocated separately from interface_en and interface_fr, so those tables keep whatever
        // they held before.
        common_language = new string[size];
        for (int i = 0; i < size; i++) {
            // InnerText joins the text of all child nodes and resolves XML escapes. For example,
            // "A &amp; B" becomes "A & B", and any markup inside an element is dropped.
            common_language[i] = nodes[i].InnerText;
        }
    }

    /// <summary>
    /// Returns the active-language text for an index, or "..." for any index at or past the end of
    /// the table. For example, 82 gives "Level" in English and 197 gives "...". Only the upper
    /// bound is checked, so a negative index makes the array access throw. The method also needs a
    /// Define method to have run first so that common_language is not null.
    /// </summary>
    public static string get_string(int reference) {
        if (reference < common_language.Length) {
            return common_language[reference];
        } else {
            return "...";
        }
    }
}
