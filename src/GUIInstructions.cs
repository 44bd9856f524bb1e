/*
 * Shows the game's rules and control help in one of six languages, picked with a row of flag
 * buttons, in a text panel that scrolls by touch. Start fills one rules string and one controls
 * string for each language index, and measures each combined text's height once. OnGUI draws the
 * flags and the panel every frame in a virtual space whose width is GUISettingss.widthLimit.
 * Update turns vertical touch drags into a scroll offset, clamped by the measured height. All
 * three methods share languageSelected and textscroll, and OnGUI and Update rely on the arrays
 * Start fills. While GUINavegation.quitting is set, the flags are drawn disabled.
 */
using UnityEngine;

[System.Serializable()]
public class GUIInstructions : MonoBehaviour {
	Vector2 scrollViewVector = Vector2.zero;
	
	/// <summary>
	/// Used both to measure the text in Start and to draw it in OnGUI, so the measured heights
	/// follow the same wrapping and font as what is shown.
	/// </summary>
	public GUIStyle CustomTextBox;
	
	/// <summary>
	/// Text shown on the previous pass; OnGUI compares it with the current language's text to
	/// notice a language change.
	/// </summary>
	private string instructions = "";
	/// <summary>
	/// Rules text by language index, filled in Start in the same order as languages: English,
	/// French, German, Italian, Portuguese, Spanish.
	/// </summary>
	private string[] translations;
	private string[] languages = { "English", "French", "German", "Italian", "Portuguese", "Spanish" };
	/// <summary>
	/// Index 0 to 5 into translations, howToPlay, textheight and skinFlags; starts at 0, which is
	/// English.
	/// </summary>
	private int languageSelected = 0;
	
	//skins
	public GUISkin skinrest;
	/// <summary>
	/// One skin per flag button, read at indices 0 through 5, so at least six entries must be
	/// assigned.
	/// </summary>
	public GUISkin[] skinFlags;
	
	/// <summary>
	/// Height of each language's full text at the panel width, in virtual units; Update uses it as
	/// the scroll limit.
	/// </summary>
	private int[] textheight;
	/// <summary>
	/// How far the text is pushed up inside the panel, kept by Update between 0 and the text height
	/// minus the panel height.
	/// </summary>
	private float textscroll = 0;
	
	/// <summary>
	/// Virtual width and height, the size of the screen in the units OnGUI draws in.
	/// </summary>
	int maxwidth;
	int maxheight;
	/// <summary>
	/// 50 or 0; it lifts the flag row and shortens the text panel by that many units.
	/// </summary>
	int offset;
	
	public PlatformType platformType;
	
	/// <summary>
	/// If platformType is neither Desktop nor Mobile, these entries stay null. Concatenating a
	/// null string gives the rules text alone.
	/// </summary>
	private string[] howToPlay;
	
	public virtual void Start() {
		textscroll = 0;
		// Each array has one slot per entry in languages, so 0 to 5 are the only valid values of
		// languageSelected.
		translations = new string[6];
		howToPlay = new string[6];
		textheight = new int[6];
		
		maxwidth = GUISettingss.widthLimit;
		// Keeps the screen's aspect: with widthLimit 1024 on a 2048x1536 screen, 1024 * 1536 /
		// 2048 = 768. Multiplying first means integer division drops only the final fraction.
		maxheight = GUISettingss.widthLimit * Screen.height / Screen.width;

		// Read once here, so a change to GUIAbout.unlocked while this scene is open does not move
		// the layout until Start runs again.
		if(!GUIAbout.unlocked) offset = 50;
		else offset = 0; 
		
		//Translation
		translations[0] = "Domino is played by chaining dominoes each player at a time. A domino is played by matching one of its sides to one of the ends of the chain. The player who is able to play all his/her dominoes wins the game.\n\nThe game starts by shuffling the dominoes and providing a starting hand for all players. The rest of the tiles stay on the stack. The player with the highest double tile opens the game by placing it on the table. If no doubles are present, the player with the highest tile is the first to move.\n\nA player that doesn't have a tile in his/her hand to add to the chain is required to draw a new tile from the stack. If the stack is empty, the player will pass his/her turn to the next player.\n\nScoring is determined at the end of the game. The winner scores the total count of the pips in the dominoes held by all other players. In the event of a blocked game, the player who has the lowest count scores the total count of the tiles still held by his/her opponents. Common Domino games consist of multiple rounds of play and the first player to reach a certain amount of points is the winner.\n\n";
		
		//Navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[0] = "Use your mouse to select a tile and drag it into the table, or double-click the tile and it will be placed automatically, if possible. Rotate the camera around the board using the mouse while pressing the right button or the spacebar. Alternatively, you can use the arrow keys to rotate the camera. To zoom in and out you can use the mouse-wheel or the letters \"z\" and \"a\" on your keyboard.";
		
		else if(platformType == PlatformType.Mobile)
			howToPlay[0] = "To select a tile tap and drag it to the table or double-tap the tile and it will be placed automatically, if possible. Slide to rotate the camera around the table, and pinch to zoom in and out.";
		
		//French
		translations[1] = "On joue aux dominos en alignant un domino à la fois, joueur après joueur. Un domino se pose en appariant un de ses côtés à un des bouts de la chaîne qui porte le même chiffre. Le joueur qui peut jouer tous ses dominos remporte le jeu.\n\nLa partie commence en mélangeant les dominos et en donnant à chaque joueur une main de départ. Le reste des dominos reste dans le talon. Le joueur avec la double pièce la plus élevée ouvre le jeu en plaçant cette dernière sur la table. S'il n'y a pas de double, le joueur avec la pièce la plus élevée est le premier à jouer.\n\nUn joueur qui n'a pas dans sa main une pièce à ajouter à la chaîne doit en tirer une nouvelle du talon. Si le talon est vide, le joueur passe son tour au joueur suivant.\n\nLe score est déterminé à la fin du jeu. Le gagnant remporte le nombre de  points totalisé par les dominos détenus de tous les autres joueurs. En cas de blocage dans le jeu, le joueur avec le score le plus bas obtient la somme de toutes les pièces encore détenues par ses adversaires. Les parties habituelles de domino comportent plusieurs tours, et le premier joueur à remporter un certain nombre de points est le vainqueur.\n\n";
		
		//navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[1] = "Utilisez votre souris pour choisir une pièce et tirer la sur la table ou double-cliquez sur la pièce et elle sera placée automatiquement si c'est possible. Tournez la caméra autour du plateau en utilisant la souris tout en appuyant sur le bouton droit ou sur la barre espace. Ou alors vous pouvez utiliser les touches flèches pour faire tourner la caméra. Pour zoomer (avant ou arrière) vous pouvez utiliser la roulette de la souris ou les lettres \"z\" et \"a\" sur votre clavier";
			
		else if(platformType == PlatformType.Mobile)
			howToPlay[1] = "Tapotez pour choisir une pièce et tirez la sur la table ou tapotez deux fois sur la pièce et elle sera placée automatiquement si c'est possible. Glissez pour faire tourner la camera autour de la table, et pincez pour zoomer en avant et en arrière.";
		
		//German
		translations[2] = "Domino wird gespielt, indem jeder Player nacheinander Dominoketten bildet. Ein Dominostein kann gespielt werden, wenn eine seiner Seiten dem Ende der bisherigen Kette entspricht. Der Spieler, der all seine/ihre Steine spielen kann, gewinnt das Spiel.\n\nDas Spiel beginnt, indem die Dominosteine gemischt werden und jedem Spieler eine Starthand ausgeteilt wird. Der Rest der Steine bleibt auf dem Stoß liegen. Der Spieler mit dem höchsten Doppelstein eröffnet das Spiel, indem er diesen auf den Tisch legt. Wenn es keine Doppelsteine gibt, beginnt der Spieler mit dem höchsten Stein.\n\nEin Spieler, der keinen Stein in der Hand hält, der an die Kette angefügt werden kann, muss einen neuen Stein aus dem Stoß ziehen. Wenn der Stoß leer ist, ist der nächste Spieler an der Reihe.\n\nDer Punktestand wird am Ende des Spieles ermittelt. Der Gewinner erhält die Gesamtzahl der Punkte auf den verbleibenden Dominosteinen der anderen Spieler als Punktzahl. Im Falle eines blockierten Spieles erhält der Spieler, mit der niedrigsten Punktzahl auf der Hand, die Gesamtzahl der Punkte in den Händen seiner/ihrer Gegner. Normale Dominospiele bestehen aus mehreren Runden und der erste Spieler, der eine gewisse Punktzahl erreicht hat, ist der Gewinner.\n\n";
		
		//navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[2] = "Benutzen Sie Ihre Maus, um einen Stein auszuwählen und ziehen Sie ihn auf den Tisch oder doppelklicken Sie auf den Stein, sodass er, falls möglich, automatisch plaziert wird. Rotieren Sie die Kamera mit der Maus um das Brett, indem Sie die rechte Maustaste oder die Leertaste drücken. Alternativ können Sie die Pfeiltasten verwenden, um die Kamera zu rotieren. Um zu zoomen können Sie das Mausrad oder die Buchstaben \"z\" und \"a\" auf Ihrer Tastatur verwenden.";
		
		else if(platformType == PlatformType.Mobile)
			howToPlay[2] = "Tippen Sie einen Stein an, um ihn auszuwählen, und ziehen Sie ihn auf den Tisch oder tippen Sie den Stein zweimal an und er wird, falls möglich, automatisch plaziert. Streichen Sie über den Bildschirm, um die Kamera zu rotieren und benutzen Sie zwei Finger, um zu zoomen.";
		
		//Italian
		translations[3] = "Il domino viene giocato tramite una serie di tessere disposte a catena. Una tessera domino può essere giocata facendola combaciare a una delle due estremità della catena. Il giocatore che riesce a giocare tutte le proprie tessere domino vince la partita.\n\nIl gioco inizia mischiando tutte le tessere domino e distribuendo una mano iniziale a tutti i giocatori. Il resto delle tessere rimane a parte. Il giocatore con la tessera doppia di valore maggiore inizia la partita posizionando tale tessera sul tavolo. Se non ci sono tessere doppie, il giocatore con la tessera più alta inizia la partita.\n\nSe un giocatore non ha una tessera in mano da aggiungere alla catena, deve pescare una nuova tessera dalla riserva. Se la riserva è vuota, il giocatore dovrà passare il turno.\n\nAl termine della partita verrà effettuato un conteggio. Il vincitore riceve i punti delle tessere domino rimaste in mano agli altri giocatori. In caso di partita bloccata, il giocatore che ha il totale più basso riceverà i punti degli altri giocatori. Solitamente, le partite a domino consistono in diversi turni di gioco. Il primo giocatore a raggiungere un certo punteggio è il vincitore.\n\n";
		
		//navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[3] = "Usa il mouse per selezionare una tessera e trascinarla sul tavolo. In alternativa, fare doppio click per un piazzamento automatico, se possibile. Ruota la camera usando il mouse tenendo premuto il pulsante destro o la barra spaziatrice. Per zoomare si può usare la rotella del mouse  o le lettere \"z\" e \"a\" sulla tastiera.";
		
		else if(platformType == PlatformType.Mobile)
			howToPlay[3] = "Tocca per selezionare una tessera e trascinala sul tavolo. In alternativa, toccare due volte per un piazzamento automatico, se possibile. È possibile ruotare la visuale e zoomare con le dita.";
		
		//Portuguese
		translations[4] = "O Dominó joga-se encadeando as peças de dominó, um jogador de cada vez. Uma peça é jogada fazendo corresponder um dos seus lados a uma das extremidades da cadeia. O jogador que conseguir jogar todas as suas peças de dominó ganha o jogo.\n\nComeça-se por baralhar as peças de dominó e fornecer uma mão inicial a cada jogador. O resto das peças permanece na pilha. O jogador com a maior peça dupla abre o jogo, colocando-a sobre a mesa. Se nenhuma dupla estiver presente, o jogador com a peça maior é o primeiro a jogar.\n\nUm jogador que não tenha na mão uma peça para adicionar à cadeia tem que apanhar uma nova peça da pilha. Se a pilha estiver vazia, o jogador vai passar a sua vez para o próximo jogador.\n\nA pontuação é determinada no final do jogo. O vencedor pontua o total de pontos nas peças detidas por todos os outros jogadores. No caso de um jogo bloquear, o jogador que tiver o menor número de pontos, pontua o total das peças ainda detidas pelos seus adeversários. Os jogos de Dominó comuns consistem em várias rodadas e o primeiro jogador a atingir uma certa quantidade de pontos é o vencedor.\n\n";
		
		//navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[4] = "Use o rato para selecionar uma peça e arrastá-la para a mesa, ou clique duas vezes na peça e, se possível, ela será colocada automaticamente. Rode a câmera em torno do tabuleiro usando o rato enquanto pressiona o botão direito ou a barra de espaços. Em aternativa, você pode usar as teclas direcionais para rodar a câmera. Para zoom in e out, você pode usar a roda do rato ou as letras \"z\" e \"a\" do seu teclado.";
		
		else if(platformType == PlatformType.Mobile)
			howToPlay[4] = "Toque para selecionar uma peça e arrastá-la para a mesa, ou toque duas vezes na peça e, se possível, ela será colocada automaticamente. Deslize para rodar a câmera em redor da mesa, e pressione para zoom in e out.";
		
		//Spanish
		translations[5] = "El dominó es un juego en el que cada jugador, de uno en uno, va concatenando piezas de dominó. La ficha del dominó es colocada cuando uno de sus lados coincide con uno de los extremos de la cadena. El jugador que consiga colocar todas sus piezas de domino ganará el juego.\n\nEl juego empieza revolviendo las piezas de domino y ofreciendo una mano de salida para todos los jugadores. El resto de piezas se quedan en el montón. El jugador que tenga la ficha con el doble más alto inicia la partida colocándola sobre la mesa. Si no hay dobles, entonces el jugador que tenga la pieza más alta moverá de primero.\n\nSi en su turno un jugador no tiene ficha para poner en la cadena, entonces deberá coger una pieza del montón. Si ya no hay ficha en el montón, el jugador pasará su turno al siguiente.\n\nLa puntuación se determina al final del juego. El ganador recibe la suma total de los puntos que hay en las fichas de dominó que los demás jugadores no llegaron a poner durante la partida. En el caso de un juego bloqueado, ganará el jugador que tenga la puntuación más baja en sus fichas restantes. Los juegos comunes de dominó constan de múltiples rondas de juego y el primer jugador en llegar a una cierta cantidad de puntos es el ganador.\n\n";
		
		//navigation
		if(platformType == PlatformType.Desktop)
			howToPlay[5] = "Utilice su ratón para seleccionar una ficha y arrástrela a la tabla o haga doble clic en la pieza para colocarla de forma automática, si es posible. Gire la cámara alrededor del tablero con el ratón mientras presiona el botón de la derecha o la barra espaciadora. Alternativamente, puede utilizar las teclas de flecha para girar la cámara. Para acercar y alejar puede utilizar la rueda del ratón o las letras \"z\" y \"a\" de su teclado.";
		
		else if(platformType == PlatformType.Mobile)
			howToPlay[5] = "Toque para seleccionar una ficha y arrástrela a la mesa o toque dos veces en la pieza y se colocará de forma automática, si es posible. Deslice el dedo para girar la cámara alrededor de la mesa, y use dos dedos para amplificar o reducir el zoom sobre la mesa.";
		
		// Measured at the label's width maxwidth - 160. The heights are computed once, so later
		// resolution changes are not reflected.
		GUIContent content = new GUIContent(translations[0] + howToPlay[0]);
		// Slot k must pair with translations[k] and howToPlay[k], since Update looks the height up
		// by languageSelected. The int cast drops the fraction, so the limit can be up to one unit
		// short.
		textheight[0] = (int) CustomTextBox.CalcHeight(content, maxwidth - 160);

		GUIContent content2 = new GUIContent(translations[1] + howToPlay[1]);
		textheight[1] = (int) CustomTextBox.CalcHeight(content2, maxwidth - 160);

		GUIContent content3 = new GUIContent(translations[2] + howToPlay[2]);
		textheight[2] = (int) CustomTextBox.CalcHeight(content3, maxwidth - 160);

		GUIContent content4 = new GUIContent(translations[3] + howToPlay[3]);
		textheight[3] = (int) CustomTextBox.CalcHeight(content4, maxwidth - 160);

		GUIContent content5 = new GUIContent(translations[4] + howToPlay[4]);
		textheight[4] = (int) CustomTextBox.CalcHeight(content5, maxwidth - 160);

		GUIContent content6 = new GUIContent(translations[5] + howToPlay[5]);
		textheight[5] = (int) CustomTextBox.CalcHeight(content6, maxwidth - 160);
	}

	public virtual void OnGUI() {
		// Scales the GUI so widthLimit virtual units span the screen width, with the same factor
		// on both axes: a 2048-pixel screen with widthLimit 1024 gives a factor of 2, so a 60-unit
		// flag is drawn 120 pixels wide.
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, new Vector3 (1.0f * Screen.width / GUISettingss.widthLimit, 1.0f * Screen.width / GUISettingss.widthLimit, 1));
		
		// While GUINavegation's quit dialog is open, the flags below are drawn disabled and ignore
		// clicks.
		if(GUINavegation.quitting) GUI.enabled = false;
		
		GUI.skin = skinFlags[0];
		// Each flag is a one-cell SelectionGrid that is passed languageSelected minus its index k,
		// and k is added back to the result. A click on cell k returns 0, giving k. Otherwise the
		// grid returns the value it was passed, leaving languageSelected unchanged. For example,
		// with 3 selected the French grid gets 2, returns 2, and 1 + 2 gives 3 again. A cell shows
		// as selected only when languageSelected equals its k.
		languageSelected = GUI.SelectionGrid(new Rect(maxwidth/2 - 180,
													  (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													   60,
													   60), languageSelected, new string[]{""}, 1);
		
		GUI.skin = skinFlags[1];
		// The x positions run from maxwidth/2 - 180 to maxwidth/2 + 120 in steps of 60. The six
		// 60-unit flags therefore form a touching row 360 wide, centred, with its bottom edge
		// offset units above the bottom of the virtual screen.
		languageSelected = 1 + GUI.SelectionGrid(new Rect(maxwidth/2 - 120,	
													 (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													 60,
													 60), languageSelected - 1, new string[]{""}, 1);
		
		GUI.skin = skinFlags[2];
		languageSelected = 2 + GUI.SelectionGrid(new Rect(maxwidth/2 - 60,	
													 (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													 60,
													 60), languageSelected - 2, new string[]{""}, 1);

		GUI.skin = skinFlags[3];
		languageSelected = 3 + GUI.SelectionGrid(new Rect(maxwidth/2 - 0,	
													 (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													 60,
													 60), languageSelected - 3, new string[]{""}, 1);
		
		GUI.skin = skinFlags[4];
		languageSelected = 4 + GUI.SelectionGrid(new Rect(maxwidth/2 + 60,	
													 (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													 60,
													 60), languageSelected - 4, new string[]{""}, 1);
		
		GUI.skin = skinFlags[5];
		languageSelected = 5 + GUI.SelectionGrid(new Rect(maxwidth/2 + 120,	
													 (Screen.height *GUISettingss.widthLimit / Screen.width) - 60 - offset,
													 60,
													 60), languageSelected - 5, new string[]{""}, 1);
	
		// Rebuilt every frame, so a flag click shows the new language on the same pass, from its top.
		if(instructions != translations[languageSelected] + howToPlay[languageSelected]) textscroll = 0;
		instructions = translations[languageSelected] + howToPlay[languageSelected];
		
		GUI.skin = skinrest;
		// The group clips its contents. The panel starts 80 units in from the left and top, is
		// maxwidth - 160 wide, and ends 80 + offset units above the bottom, leaving a 20-unit gap
		// above the flag row.
		GUI.BeginGroup (new Rect (80, 80, maxwidth - 160, (Screen.height *GUISettingss.widthLimit / Screen.width) - 160 - offset));
		// The label is taller than the panel and shifted up by textscroll, so the group shows only
		// the slice from textscroll down to textscroll plus the panel height.
		GUI.Label(new Rect(0,-textscroll,maxwidth-160,2500), instructions, CustomTextBox);
		GUI.EndGroup ();
	}
	
	public virtual void Update() {
		// Every touch that moved this frame adds its vertical delta, so two fingers dragging
		// together scroll twice as far. Moving a finger up the screen gives a positive delta,
		// which raises textscroll and shifts the text up.
		foreach( Touch t in Input.touches ) {
			if(t.phase == TouchPhase.Moved) {
				textscroll += t.deltaPosition.y;	
				// The upper limit is the text height minus the panel height. With textheight 1200,
				// maxheight 768 and offset 50, the panel is 558 high and scrolling stops at 642.
				// If the text fits, the limit is negative and the check below raises textscroll to
				// 0.
				if(textscroll > textheight[languageSelected] - (maxheight - 160 - offset))
					textscroll = textheight[languageSelected] - (maxheight - 160 - offset);
				if(textscroll < 0)
					textscroll = 0;
			}
		}
	}
}
