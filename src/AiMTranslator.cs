/*
 * Keeps one static, in-memory table of interface texts, each stored under an id with an English, a
 * Slovak and a Norwegian wording, and hands back the wording for a chosen language. AddTexts fills
 * the table by calling AddString once per text. AddString ignores any id already present, so the
 * first wording registered for an id is the one kept, and running AddTexts again adds nothing.
 * Translate looks up the id and returns the Slovak or Norwegian field for the codes "sk" or "no",
 * and English for any other code; the one-argument overload gets the code from AiMCore's current
 * language. Until AddTexts has run, every lookup misses and returns an empty string.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// Supported languages: English, Slovak, Norwegian

public class AiMTranslator {
	/// <summary>
	/// Static table shared by every caller for the life of the program, and only AddString writes
	/// to it. It uses the default string comparer, which is ordinal and case-sensitive, so "Score"
	/// and "Score: ", or "Level" and "level", are separate entries. A caller must pass the id
	/// exactly as it is registered, including trailing spaces and escape characters.
	/// </summary>
	static Dictionary<string,AiMMultiText> m_texts = new Dictionary<string,AiMMultiText>();

	/// <summary>
	/// Reads the current language from the AiMCore singleton on every call rather than storing it,
	/// so a language change takes effect on the next lookup without rebuilding the table. A string
	/// fetched earlier and kept by the caller stays in the language that was active when it was
	/// fetched.
	/// </summary>
	public static string Translate(string id_text){
		return AiMTranslator.Translate(id_text, AiMCore.GetSingleton().GetCurrentLanguage());
	}
	
	// sk, no, en
	public static string Translate(string id_text, string language){
		// A missing id gives string.Empty rather than an exception, so three cases all show up as
		// blank text: a misspelt key, a key without its trailing space (for example "Best score
		// for" instead of "Best score for "), and a lookup made before AddTexts has filled the
		// table. A null id_text makes the dictionary throw ArgumentNullException.
		if(!AiMTranslator.m_texts.ContainsKey(id_text)){
			return string.Empty;
		}
		// AiMMultiText is a struct, so this line reads a copy of the stored entry, and nothing
		// done to it would change the table.
		AiMTranslator.AiMMultiText text = AiMTranslator.m_texts[id_text];

		// The code is compared exactly and case-sensitively. Only "sk" and "no" pick a
		// translation. Every other value, including "en", "SK", an empty string or null, goes to
		// the final else and gets English. For example, Translate("Next","sk") returns "Ďalej",
		// while Translate("Next","de") returns "Next".
		if(language == "sk"){	// Slovak
			return text.sk_text;
		}else if(language == "no"){	// Norwegian
			return text.no_text;
		}else{						// English
			// English is the fallback for all codes that are not recognised, so a newly added
			// language code with no branch here silently shows English text.
			return text.en_text;
		}
	}

	/// <summary>
	/// Must run before any Translate call that should find text. Each AddString call passes the id
	/// first, then English, Slovak and Norwegian in that order, so adding a language means a new
	/// parameter and field and an edit to every call below. The section comments only group texts
	/// for the reader and have no effect on lookup. If an id were listed twice, the earlier wording
	/// would win, because AddString skips ids it has already stored.
	/// </summary>
	public static void AddTexts() {
		// misc
		AddString("Click to Continue", "Click to continue",	"Pokračuj kliknutím", "Trykk for å fortsette");
		// The id and the shown English differ here ("Choose your category" against "Choose
		// category"). Only en_text is ever displayed; the id is just the lookup key, so the
		// English wording can change freely without touching callers.
		AddString("Choose your category", "Choose category",	"Vyber si kategóriu", "Velg kategori");
		AddString("Numbers", "Numbers",	"Čísla", "Tall");
		AddString("Functions", "Functions",	"Funkcie", "Funksjoner");
		AddString("Geometry", "Geometry", "Geometria", "Geometri");
		AddString("Chance", "Chance",	"Šanca", "Sannsynlighet");
		AddString("Logic", "Logic",	"Logika", "Logikk");
		AddString("Choose your game", "Choose your game",	"Vyber si hru", "Velg spill");
		// The wordings differ in length across languages ("View Leaderboard" against
		// "Poengtavle"), so a label sized for one language may clip or leave space in another.
		AddString("View Leaderboard", "View Leaderboard", "Poradie Najlepších", "Poengtavle");
		// The trailing space belongs to both the key and the texts, which are evidently meant to
		// have a name placed right after them. A lookup with "Best score for" (no space) misses
		// and returns an empty string.
		AddString("Best score for ", "Best score for ", " Najlepšie skóre pre ", "Høyeste poengsum ");
		AddString("Remember Me", "Remember Me", "Zapamätať", "Husk meg");
		AddString("Login", "Login", "Prihlásiť", "Logg inn");
		AddString("Guest Enter", "Guest Enter", "Voľný vstup", "Gjest");
		AddString("Sign In", "Sign In", "Registrovať", "Logg inn");
		AddString("Logging in ...", "Logging in ...", "Prihlasujem sa ...", "Logger inn ...");
		AddString("Choose your language", "Choose your language",	" Vyber si jazyk", "Velg språk");
		AddString("Logout", "Logout", "Odhlásiť", "Logg ut");
		AddString("Exit AiM", "Exit AiM", "Ukonči AiM", "Avslutt");
		AddString("Network is needed for login!", "Network is needed for login!", "Pre prihlásenie je potrebná siet!", "Trenger nettilgang for å logge inn!");
		AddString("Error during authentication!", "Error during authentication!", "Chyba pri autentifikácii!", "Feil under innlogging!");
		// Again the English display text ("wrong username") differs from the id ("bad username").
		// Callers must keep using the id as written, with "bad".
		AddString("Error, bad username or password!", "Error, wrong username or password!", "Chyba, zlé meno alebo heslo!", "Feil brukernavn eller passord!");
		
		// Game End Scoreboard
		AddString("Roman Memo Game","Caesars Mind","Cézarova myseľ","roMEmo");
		// Upper-case ids are ordinary keys. Because lookup is case-sensitive, "CONGRATULATIONS"
		// here and "Congratulations" further down are two separate entries with their own
		// wordings.
		AddString("CONGRATULATIONS", "CONGRATULATIONS", "GRATULUJEM", "GRATULERER");
		AddString("You just finished game ","You just finished game ","Práve si skončil hru ","Spill fullført ");
		// The \n escape is part of the id as well as the texts, so the key a caller passes must
		// contain the same line break for the lookup to succeed.
		AddString("Your best total score is\n","Your best total score is\n","Tvoje najlepšie celkové skóre je\n","Din høyeste poengsum\n");
		AddString("Continue","Continue","Pokračuj","Fortsett");
		AddString("Please grade the game","Please grade the game","Prosím oznámkuj hru","Vurder spillet");
				
		// M001
		AddString("Assign correct numbers","Assign correct numbers","Priraď správne čísla","Finn tallene som hører sammen");
		AddString("Learn Mode","Learn Mode","Učenie","Øvingsmodus");
		// Short general ids such as "Next" are registered once and shared by every game that asks
		// for them. Editing the wording here changes it everywhere that uses this key.
		AddString("Next","Next","Ďalej","Neste");
		AddString("Finish","Finish","Koniec","Fullfør");
		AddString("Level","Level","Level","Nivå");
		AddString("Score: ","Score: ","Skóre: ","Poengsum: ");
		AddString("Close","Close","Zavri","Avslutt");
		// Like the other prefix texts ending in a space, this one reads as the start of a sentence
		// that continues with a value. The Norwegian wording has no trailing space, so whatever
		// follows it is not separated by a space.
		AddString("You finished Level ","You finished Level ","Ukončil si Level ","Du har fullført nivå");
		// The break after "finish" puts the level on a second line in all three languages, and the
		// Norwegian text keeps the word "Level" in front of "nivå" across the break.
		AddString("You failed to finish\nLevel ","You failed to finish\nLevel ","Nepodarilo sa ukončiť\nLevel ","Du fullførte ikke nivå\nLevel ");
		
		// M002
		AddString("Play Level ","Play Level ","Hraj Level ","Spill nivå");
		// Some game titles keep the same wording in more than one language. Each language still
		// gets its own field, so one language can later diverge without affecting the others.
		AddString("Lucky Hockey","Lucky Hockey","Šťastný Hokej","Lucky Hockey");
		// The id ("with puck") and the English text ("with the puck") differ, so only the id form
		// finds this entry.
		AddString("Hit the goalie with puck", "Hit the goalie with the puck",		"Traf brankára pukom", "Treff keeperen med pucken");
		AddString("Collect all coins with puck", "Collect all coins with puck", "Pozbieraj všetky mince pomocou puku","Samle alle myntene med pucken");
		AddString("Shots: ","Shots: ", "Strely: ", "Skudd: ");
		AddString("Shoot!","Shoot!","Vystrel!","Skyt!");
		// The id describes a hint ("Hit goalie more times!"), but every language stores a plain
		// "try again" message, and that message is what a caller receives.
		AddString("Hit goalie more times!","Try again!","Skús to znova!","Prøv igjen!");
		AddString("You finished learning level","Learn mode finished","Ukončil si výučbový level","Prøverunde fullført");
		
		// M003
		AddString("Falling Numbers","Falling Numbers","Padajúce Čísla", "Tallfall");
		AddString("GAME FINISHED","GAME FINISHED","HRA UKONČENÁ", "Spill ferdig");
		AddString("Lets have some numbers:","Lets have some numbers:","Majme niekoľko čísel:","Her er noen tall:");
		// Ids with an STRM prefix are codes, not sentences. Misspelling a code returns an empty
		// string rather than falling back to anything readable.
		AddString("STRM003_DIV10","The number is divisible by 10 if its last digit is 0.","Číslo je deliteľné 10 ak jeho posledná číslica je 0.","Tallet er delelig med 10 hvis det siste sifferet er 0.");
		AddString("STRM003_DIV5","The number is divisible by 5 if its last digit is 0 or 5.","Číslo je deliteľné 5 ak jeho posledná číslica je 0 alebo 5.","Tallet er delelig med 5 om det siste sifferet er 0 eller 5.");
		AddString("STRM003_DIV2","The number is divisible by 2 if its last digit is divisible by 2.","Číslo je deliteľné 2 ak jeho posledná číslica je deliteľná 2.","Tallet er delelig med 2 om det siste sifferet er delelig med 2.");
		// Each STRM003_DIV entry is a complete sentence, not a fragment with placeholders. The
		// divisor appears as fixed text in every language, so a new divisor rule needs an entry of
		// its own.
		AddString("STRM003_DIV4","The number is divisible by 4 if last 2 digits form a number divisible by 4.","Číslo je deliteľné 4 ak posledné dvojčíslie je deliteľné 4.","Tallet er delelig med 4 om tallet bestående av de to siste sifrene er delelig med 4.");
		// The Norwegian text uses the same wording as the rule for 9.
		AddString("STRM003_DIV3","The number is divisible by 3 if sum of digits is divisible by 3.","Číslo je deliteľné 3 ak jeho ciferný súčet je deliteľný 3.","Tallet er delelig med 3 om tverrsummen er delelig med 3.");
		// A text whose id ends in 9 is a separate key from the one for 3, even though the wordings
		// differ only in the number.
		AddString("STRM003_DIV9","The number is divisible by 9 if sum of digits is divisible by 9.","Číslo je deliteľné 9 ak jeho ciferný súčet je deliteľný 9.","Tallet er delelig med 9 om tverrsummen er delelig med 9.");
		// The Norwegian text says "and", as the English and Slovak texts do.
		AddString("STRM003_DIV6","The number is divisible by 6 if it is divisible by 2 and by 3.","Číslo je deliteľné 6 ak je zároveň deliteľné 2 a 3.","Tallet er delelig med 6 om tallet er delelig med 2 og 3.");
		AddString("Set last digit of each number:","Set last digit of each number:","Nastav poslednú číslicu pre každe číslo:","Sett siste siffer i hvert tall:");
		AddString("Set number from last 2 digits:","Set number from last 2 digits:","Nastav číslo zložené z posledných dvoch číslic:","Sett tallet fra to siste siffer:");
		AddString("Set sum of all digits:","Set sum of all digits:","Nastav ciferný súčet:","Sett tverrsum:");
		AddString("Check if each number is divisible by ","Check if each number is divisible by ","Zaškrtni ak je číslo deliteľné ","Sjekk om tallet er delelig med ");
		AddString("Check!","Check!","Skontroluj!","Sjekk!");
		AddString("Coins: ","Coins: ","Mince: ","Mynter: ");
		AddString("Collect only numbers dividable by ","Collect only numbers dividable by ","Vyzbieraj iba čísla delitelné ","Samle tall som kan deles på ");
		AddString("GOOD","GOOD","DOBRE","BRA");
		// The id "BAD" is stored with "WRONG" as its English display text, so a caller asks for
		// "BAD" and gets "WRONG" back in English.
		AddString("BAD" ,"WRONG","ZLE","FEIL");
		
		// M004
		AddString("Learn","Learn","Učenie","Lær");
		AddString("Algeban","Algeban","Algeban","Algeban");
		AddString("Restart","Restart","Od začiatku","Spill igjen");
		// Long description texts are returned whole, and the Norwegian one is shorter than the
		// English and Slovak ones, so layout space has to fit the longest of the three.
		AddString("M004Desc","Move all crates with basic expressions to blue spots so that the resulting expression is equal to the expression displayed at the top of the screen.", "Presuň všetky debničky so základnými výrazmi na modré značky tak aby vytvorili výraz rovnajúci sa výrazu napísanému v hornej časti obrazovky.","Flytt kassene slik at uttrykket blir likt uttrykket øverst på skjermen");
		AddString("M004Success","Level finished!\nYou have found the correct expression!","Level vyriešený!\nNašiel si správny výraz!","Nivå fullført!\nDu har funnet riktig uttrykk!");
		AddString("M004Failure","Level failed!\nThe expression is wrong!","Level nevyriešený!\nNašiel si nesprávny výraz!","Uttrykket er ikke riktig");
		// The embedded \n\n leaves an empty line before the rating prompt in every language.
		AddString("M004Finish","Great Work!\nYou have finished all levels of ALGEBAN!\n\nPlease rate this app:","Výborná práca!\nUspešne si ukončil všetky Levely ALGEBANU!\n\nProsím ohodnoť túto appku:","Bra jobba!\nDu har fullført ALGEBAN!\n\nGi en vurdering av appen:");
		
		// M005
		AddString("CombiBus","CombiBus","KombiBus","KombiBuss");
		AddString("Time: ","Time: ","Čas: ","Tid: ");
		// The numbers of students appear as fixed words inside each level's text; nothing here is
		// formatted from a count.
		AddString("STRM005_LEVEL1", "Find all the different ways that 3 students can sit on the bus.", "Nájdi všetky možnosti usadenia 3 žiakov.","Finn antall forskjellige rekkefølger tre elever kan sette seg i bussen på.");
		AddString("STRM005_LEVEL2", "Find all the different ways that students can sit when red sits in the front seat.", "Nájdi všetky možnosti usadenia, červený musí sedieť vpredu.","Finn måtene elevene kan sette seg i bussen på når rød skal sitte fremst.");
		AddString("STRM005_LEVEL3", "Find all the different ways that 4 students can sit on the bus.", "Nájdi všetky možnosti usadenia 4 žiakov.","Finn antall måter de fire elevene kan sitte i bussen på");
		AddString("STRM005_LEVEL4", "Find all the different ways students can be seated when blue sits next to red.", "Nájdi všetky možnosti usadenia žiakov, modrý sedí vedľa červeného.","Finn alle måter elevene kan sitte på når blå sitter ved siden av rød");
		AddString("STRM005_LEVEL5", "Find all the different ways that the students can be seated.", "Nájdi všetky možnosti usadenia žiakov.","Finn alle måtene elevene kan sette seg i bussen på.");
		// {0} is a composite-format placeholder, and Translate returns it unfilled. A caller has
		// to format the text, for example string.Format(text, 6), which gives "You found all the 6
		// combinations." in English.
		AddString("You found all {0} combinations.","You found all the {0} combinations.","Našiel si všetkých {0} kombinácií.","Du fant alle de {0} kombinasjonene.");
		// Mixes a placeholder with a line break. For example, string.Format with 3 gives "You
		// failed to finish \nLevel 3 in time." before the break is rendered.
		AddString("You failed to finish \nLevel {0} in time.","You failed to finish \nLevel {0} in time.","Nepodarilo sa ukončiť\nLevel {0} načas.","Du fullførte ikke \nnivå {0} i tide.");
		AddString("Again","Again","Znovu","Omstart");
		// Two placeholders are filled in order, {0} then {1}. A caller could fill them with
		// translated colour names such as Translate("red"), for example "red is in front of blue".
		// The Slovak colour words are nominative adjectives, so the finished Slovak sentence keeps
		// them in that form.
		AddString("STRM005_LEVEL6_OPTION1", "Find all the different ways students can be seated, {0} is in front of {1}.", "Nájdi všetky možnosti usadenia žiakov, {0} sedí pred {1}.","Finn de forskjellige måtene elevene kan sitte på bussen på når {0} sitter foran {1}.");
		AddString("STRM005_LEVEL6_OPTION2", "Find all the different ways students can be seated when {0} is right behind {1}.", "Nájdi všetky možnosti usadenia žiakov, {0} sedí hned za {1}.","Finn de forskjellige rekkefølgene elevene kan sitte på bussen på når {0} er rett bak {1}.");
		AddString("STRM005_LEVEL6_OPTION3", "Find all the ways the students can be seated when {0} is at most 2 seats from {1}.", "Nájdi možnosti usadenia žiakov, {0} sedí o najviac 2 miesta od {1}.","Finn de forskjellige rekkefølgene elevene kan sitte på bussen på når {0} er maksimalt 2 seter unna {1}.");
		AddString("STRM005_LEVEL6_OPTION4", "Find all the different ways the students can be seated when {0} is not next to {1}.", "Nájdi všetky možnosti usadenia žiakov, {0} nesedí vedľa {1}.","Finn de forskjellige måtene elevene kan sitte på bussen på når {0} ikke er ved siden av {1}.");
		// The colour names are ordinary lower-case keys, so "Red" with a capital letter would miss
		// and return an empty string.
		AddString("red", "red", "červený","rød");
		AddString("green", "green", "zelený","grønn");
		AddString("blue", "blue", "modrý","blå");
		AddString("yellow", "yellow", "žltý","gul");
		
		// M006
		AddString("Measuring Water","Leisure Measure","Voda z Hanoja","Leisure Measure");
		// The id says "cup" while all stored texts say "glass" or the local word for it; callers
		// must still look it up with "Fill cup".
		AddString("Fill cup", "Fill glass", "Naplň pohár","Fyll glasset");
		AddString("Release cup", "Empty glass", "Vylej pohár","Tøm glasset");
		AddString("Fill another cup", "Fill another glass", "Prelej vodu do iného pohára","Fyll et glass til");
		// Snake-case ids are opaque keys like the others; the underscore form has no special
		// meaning in lookup.
		AddString("no_water", "No water!", "Už nemáš vodu!","Ikke noe vann!");
		AddString("try_again", "Please try it again.", "Skús to znova.","Prøv igjen.");
		AddString("shortest_way_not_found", "The shortest way was not found!", "Najkratšia cesta nebola nájdená!","Dette kan gjøres på færre målinger!");
		AddString("shortest_way_found", "You have found the shortest way! Perfect!", "Našiel si najkratšiu cestu! Výborne!","Perfekt!");
		// The number in the id separates Slovak forms whose noun ending depends on the count, not
		// English ones: this _5 entry uses "ťahov", which suits five or more. Which form to use
		// has to be chosen by count before Translate is called, since Translate does no plural
		// handling.
		AddString("better_way_info_5", "It could be done better with {0} moves less.", "Dalo by sa to urobiť o {0} ťahov lepšie.","Det kan gjøre bedre med {0} trekk mindre.");
		// The entry for exactly one move has no placeholder in any language, so formatting it with
		// a number has no effect.
		AddString("better_way_info_1", "It could be done better with 1 move less.", "Dalo by sa to urobiť o 1 ťah lepšie.","Dette kan gjøres bedre med ett trekk mindre.");
		// The English text is the same as better_way_info_5, but the Slovak uses "ťahy", the form
		// for two to four. For example, 3 moves should use this key and gives "Dalo by sa to
		// urobiť o 3 ťahy lepšie.", while 6 moves should use _5 and gives "o 6 ťahov".
		AddString("better_way_info_2", "It could be done better with {0} moves less.", "Dalo by sa to urobiť o {0} ťahy lepšie.","Dette kan gjøres bedre med {0} trekk mindre.");
		// The key "moves" differs from "Moves: " only in its text; the stored wording already ends
		// in a colon and space for a count to follow.
		AddString("moves", "Moves: ", "Ťahy: ","Trekk: ");
		AddString("006_help_info", "Use the glasses to measure required amount of water by the smallest possible number of moves.", "Pomocou nádob zmeraj požadované množstvo vody najmenším možným počtom ťahov.","Mål opp nøyaktig x liter vann med glassene.");
		AddString("aim", "Aim", "Cieľ","Mål");
		AddString("too_many_moves", "You have done too many moves.", "Urobil si príliš veľa ťahov.","For mange trekk.");
		// The wording matches "Your best total score is\n" above except for the ending. That entry
		// breaks the line, while this one leaves a trailing space, so the two keys are not
		// interchangeable.
		AddString("best_total_score", "Your best total score is ", "Tvoje najlepšie celkové skóre je ","Din høyeste poengsum er ");
		
		// M007
		AddString("Fraction Action", "Fraction Action", "Zlomky v akcii","Fraction Action");
		// The id has "Bad answer" while the English display is "Wrong answer". A caller must use
		// the id form.
		AddString("Bad answer. Try it again.", "Wrong answer. Try it again.", "Zlá odpoveď. Skús to znova.","Feil, prøv igjen.");
		AddString("Attempts: ", "Attempts: ", "Pokusy: ","Forsøk: ");
		AddString("place_table_info", "Place the sign with fraction as accurate as possible.", "Umiestni zlomok najpresnejšie ako dokážeš.","Plasser brøkskiltet så nøyaktig som mulig på riktig sted.");
		AddString("check_answer", "Check it!", "Skontroluj to!","Kontroller!");
		AddString("add_helper", "Add helper", "Pridaj dielik","Legg til merke");
		AddString("place_table", "Place the sign", "Umiestni zlomok","Plasser brøkskiltet");
		AddString("Cancel", "Cancel", "Zrušiť","Avbryt");
		AddString("success", "Overall level success:", "Celková úspešnosť v leveli:","Ordnet nivå riktig:");
		AddString("finished_task", "You have finished all excersises of task ", "Dokončil si všetky cvičenia z úlohy ","Du har gjort ferdig alle øvelsene i oppgave ");
		AddString("yes", "YES", "ÁNO","JA");
		AddString("no", "NO", "NIE","NEI");
		// Keys may begin with digits. Lookup treats "007_back_button_info" like any other exact
		// string.
		AddString("007_back_button_info", "Your score will reset and you can try it again.", "Všetko tvoje skóre sa vynuluje a možeš to skúsiť znova.","Trykk for å nullstille og starte på nytt.");
		AddString("are_you_sure", "Do you really want to leave?", "Naozaj chceš odísť?","Avslutte. Helt sikker?");
		// The text ends in a space, leaving room for an accuracy value to be appended. There is no
		// placeholder, so string.Format would add nothing.
		AddString("fraction_success", "The fraction was placed with accuracy ", "Zlomok bol umiestnený s presnosťou ","Fraksjonen ble plassert med nøyaktighet ");

		// M008
		AddString("House of Cards", "House of Cards", "Dom z kariet","Korthus");
		// A title stored identically in all three languages still needs its own call, because a
		// missing id gives an empty string rather than the id itself.
		AddString("Arithmetricks","Arithmetricks","Arithmetricks","Arithmetricks");
		// The "2" in the id marks the count form, not a fixed count: {0} takes the number, and the
		// Slovak "pokusy" suits two to four. For example, 2 gives "Ostávajú 2 pokusy!".
		AddString("Remaining2","{0} attempts remaining!","Ostávajú {0} pokusy!","{0} forsøk igjen!");
		// The form for exactly one attempt has the number written into the text in every language.
		AddString("Remaining1","1 attempt remaining!","Ostáva 1 pokus!","1 forsøk igjen!");
		// The English display text ends with ". " and the Slovak with ", ", so whatever follows
		// reads differently by language.
		AddString("You finished game ","You have finished the game. ","Ukončil si hru, ","Du har fullført spillet!");
		AddString(" in current level"," in current level"," v tomto leveli"," på dette nivået");
		AddString("choose_difference","Determine which number is added to each of the following terms of the sequence.","Urč, ktoré číslo je pripočítané ku každému nasledujúcemu členu postupnosti.","Angi hvilket tall som legges til hvert av de påfølgende leddene i tallfølgen.");
		AddString("bad_sign","Wrong sign!","Zlé znamienko!","Feil fortegn");
		AddString("1st_elem","1. term","1. člen","1. ledd");
		AddString("Task","Task","Úloha","Oppgave");	// in level 8
		AddString("Difference","Difference"," Diferencia","Differanse");
		AddString("failed_finish_level","You failed to finish level ","Nepodarilo sa ukončit Level ","Du fullførte ikke nivået");
		// The minimum score is a {0} placeholder. For example, string.Format(text, 50) gives "You
		// have to achieve at least 50 points!".
		AddString("minimum_score", "You have to achieve at least {0} points!","Potrebuješ získať najmenej {0} bodov!","Du må få minst {0} poeng!");
		AddString("3_attempts_task","You have 3 attempts for each task.","Na každú úlohu máš 3 pokusy.","Du har 3 forsøk på hver oppgave.");
		AddString("3_attempts_card","You have 3 attempts to determine the right card.","Na určenie správnej karty máš 3 pokusy.","Du har 3 forsøk på å angi riktig kort.");
		AddString("choose_correct_card_1","Select the card corresponding to the red spot in the given sequence.","Označ, ktorá karta patrí na vyznačené červené miesto v danej postupnosti.","Velg kortet som samsvarer med det røde merket i den gitte følgen.");
		AddString("choose_correct_card_2","From the deck of cards, select the card which belongs to the red spot in the given sequence.","Z balíčka kariet vyber kartu patriacu na vyznačené červené miesto v danej postupnosti.","Velg kortet som samsvarer med det røde merket i den gitte tallfølgen.");
		AddString("choose_quotient","Which number is each of the following terms of the sequence multiplied with?","Urč, ktorým číslom je vynásobený každý nasledujúci člen postupnosti.","Hvilket tall er alle ledd i følgen multiplisert med?");
		
		// M009
		AddString("Geometricks","Geometricks","Geometricks","Geometricks");
		// Game titles in this section are translated per language, unlike the title above, which
		// is the same in all three.
		AddString("Snail Rally","Snail Rally","Slimáčie Rely","Racersnegler");
		// The snail number is filled through {0}; the Norwegian text has no closing exclamation
		// mark, so the punctuation varies by language.
		AddString("granny_winner","The winner is snail with number {0}!","Vyhral slimák číslo {0}!","Vinneren er snegle nummer {0}");
		AddString("granny_selected","You have chosen snail with number {0}. Are you sure?","Vybral si slimáka s číslom {0}. Si si istý?","Du har valgt snegle {0}. Sikker?");
		AddString("granny_bet","Choose the snail you want to bet on!","Označ slimáka, na ktorého chceš vsadiť!","Velg sneglen du vedder på vinner.");
		// This count text has no separate entry for one race. The Slovak "preteky" is the plural
		// form, and 2 gives "Ostávajú 2 preteky!".
		AddString("granny_race_remaining", "{0} races remaining!", "Ostávajú {0} preteky!","{0} kappløp igjen!");
		// The "010" prefix is only part of the key string; it ties to nothing outside this table.
		AddString("010_yes_start_rally","YES, START THE RACE!","ÁNO, ODŠTARTUJ ZÁVOD!","JA, START RALLY");
		AddString("010_not_start_rally","NO, I WILL CHOOSE ANOTHER SNAIL!","NIE, VYBERIEM SI INÉHO SLIMÁKA!","NEI, JEG VIL VELGE EN ANNEN SNEGLE");
		AddString("dice_throw", "DICE THROW", "HOD KOCKOU","TERNINGKAST");
		AddString("010_counter_of_throws","Number of throws","Počítadlo hodov","Antall kast");
		AddString("simulator_help_info","Choose the level which you want to simulate.","Vyber si level, ktorý chceš simulovať.","Velg nivået du vil simulere.");
		
		// M011
		AddString("Triangle Similarity","Pizza Triangles","Trojuholníky pizze", "Pizzastykker");
		// A label that ends with a colon but no trailing space, unlike "Time: " further up. Any
		// value joined right after it would touch the colon.
		AddString("Time left:","Time left:","Čas:", "Tid igjen:");
		AddString("Great!","Great!","Výborne!", "Flott!");
		// The English display text says "2 attempts remaining", and the Slovak says at most 2
		// mistakes, so the two languages phrase the message differently.
		AddString("You only have 2 tries!","You only have 2 attempts remaining!","Pomýliť sa môžeš najviac 2-krát!", "Nå har du 2 forsøk igjen!");
		AddString("Beware! You only have one try left!","Beware! You only have one attempt left!","Pozor! Už máš len jeden pokus!", "Pass på, du har bare ett forsøk igjen.");
		// The ten seconds are fixed inside the text, so the wording does not follow any other time
		// limit.
		AddString("Watchout! You only have 10 seconds left!","Watchout! You only have 10 seconds left!","Pozor! Už máš iba 10 sekúnd!", "Pass på, du har bare ti sekunder igjen!");
		AddString("The time is up!","The time is over!","Čas vypršal!", "Tida er ute!");
		AddString("Oops! You made three mistakes!","Oops! You have made three mistakes!","Ups! Urobil si tri chyby!", "Oops, nå har du gjort tre feil!");
		AddString("Feed the PizzaMan with pizza slices that are similiar to him!","Feed the PizzaMan with pizza slices that are similar to him!","Nakŕm PizzaMana kúskami pizze, ktoré sú s ním podobné!", "Gi PizzaMan pizzastykker som har samme form!");
		AddString("Try again","Try again","Skúsiť znova", "Prøv igjen");
		
		// M012
		AddString("Car Race","Car Race","Závod áut","Bilogikk");
		// The id here is the Slovak sentence itself, so the Slovak field repeats the key. Editing
		// the Slovak wording changes what is shown, while editing the key would make existing
		// lookups miss. The text ends mid-sentence after "at most ", so a number and " tiles
		// forward." are evidently meant to follow.
		AddString("Posúvať ho môžeš o 1 alebo \nnanajvýš až ","You can move it by 1 or\nat most ","Posúvať ho môžeš o 1 alebo \nnanajvýš až ","Du kan flytte en rute eller\n maksimalt ");
		// The fragment begins with a space so that it can follow a number directly. Its key is the
		// Slovak fragment, leading space included.
		AddString(" políčka dopredu."," tiles forward."," políčka dopredu."," ruter framover.");
		AddString("Dostaň autíčko do \ncieľa ako prvý!","Get the car to the\nfinish line first!","Dostaň autíčko do \ncieľa ako prvý!","Kom først til mål!");
		// The Norwegian wording alone ends in a trailing space; the other languages end at the
		// colon.
		AddString("Na ťahu je:","Next turn:","Na ťahu je:","Neste runde: ");
		AddString("- Hráč 1","- Player 1","- Hráč 1","- Spiller 1");
		AddString("- Hráč 2","- Player 2","- Hráč 2","- Spiller 2");
		// The entries with and without " 1" or " 2" are separate keys. "- Hráč" without a number
		// is a separate text and not a prefix of the numbered ones.
		AddString("- Hráč","- Player","- Hráč","- Spiller");
		AddString("- Počítač","- Computer","- Počítač","- Datamaskin");
		
		// M013
		AddString("Skúsiť znova","Try Again","Skúsiť znova","Prøv igjen");
		// Slovak-worded ids continue in this section, while its first entry has an English-worded
		// id. The language of an id has no bearing on which field Translate returns.
		AddString("Počítač vyhral!","Computer won!","Počítač vyhral!","Datamaskinen vant!");
		AddString("Pokračovať","Continue","Pokračovať","Fortsett");
		AddString("Vyhral si!","You won!","Vyhral si!","Du vant!");
		AddString("Nová hra","New game","Nová hra","Nytt spill");
		AddString("Tréning 1","Training 1","Tréning 1","Øvelse 1");
		AddString("Tréning 2","Training 2","Tréning 2","Øvelse 2");
		AddString("Závod","Race","Závod","Kjør");
		// The English and Norwegian texts are both "Singleplayer", and the Slovak one spells it
		// out, so each language keeps its own field.
		AddString("Hra pre jedného","Singleplayer","Hra pre jedného","Singleplayer");
		AddString("Hra pre dvoch","Multiplayer","Hra pre dvoch","Multiplayer");
		AddString("Hráč 1 vyhral!","Player 1 won!","Hráč 1 vyhral!","Spiller 1 vant!");
		AddString("Hráč 2 vyhral!","Player 2 won!","Hráč 2 vyhral!","Spiller 2 vant!");
		
		// M014
		AddString("Labyrinth","Labyrinth","Labyrint","Labyrint");
		// This key is distinct from "The time is up!" in the M011 section even though the English
		// is the same, so each has to be edited separately.
		AddString("Vypršal čas!","The time is over!","Vypršal čas!","Tiden er ute!");
		AddString("Späť do menu","Back to the menu","Späť do menu","Tilbake");
		// The key carries a 013 prefix under the M014 heading. The heading is only a comment, so
		// this has no effect on lookup.
		AddString("m013_panel1","By setting the coordinates, \nget the knight to the treasure\n fastest as you can.","Zadávaním súradníc mrežových\n bodov dostaň rytiera čo \nnajrýchlejšie k pokladu.","Sett koordinater for å få ridderen \nbort til skatten så fort som mulig");
		AddString("Návod","Tutorial","Návod","Bruksanvisning");
		
		// M015
		AddString("Linewalking","Linewalking","Čiarochôdza","Linedans");
		// Keys containing diacritics match only when the caller's string has the same characters.
		// A visually identical string built from combining marks would be a different key to the
		// ordinal comparer.
		AddString("Všetky","All","Všetky","Alle");
		AddString("Sčítavanie","Addition","Sčítanie","Addisjon");
		AddString("Odčítavanie","Substraction","Odčítanie","Subtraksjon");
		AddString("Račie kroky","Backward steps","Račie kroky","Skritt tilbake");
		AddString("Račie kroky 2","Backward steps 2","Račie kroky 2","Skritt tilbake 2");
		// The line breaks are set separately in each language, and the Norwegian text breaks after
		// its second word.
		AddString("Znamienko mínus,\nurobím čelom vzad","Minus sign,\nI will turn around","Znamienko mínus,\nurobím čelom vzad","Minustegnet vil\n snu tranen");
		// Fragments like this, and the ones with a leading comma below, are stored verbatim with
		// their spaces and commas, so they read correctly only when joined with values placed
		// between them.
		AddString("Výsledok je ","The result is ","Výsledok je ","Resultatet er ");
		AddString(", nie ",", not ",", nie ",", nei ");
		AddString("Číslo -","Number -","Číslo -","Nummer -");
		// Here the English wording puts the line break after the comma, while the Slovak and
		// Norwegian wordings put it after "teda" and after the comma in their own places.
		AddString(", teda\ncúvam ",",\nso I retreat ",", teda\ncúvam ",", \nså jeg gir meg ");
		AddString("Číslo ","Number ","Číslo ","Nummer ");
		AddString(", idem ",", I go ",", idem ",", jeg går ");
		AddString("\nvpred","\nforward","\nvpred","\nframover");
		// Registered under its own key, separate from "Learn Mode" and "Learn" elsewhere in the
		// table.
		AddString("Učiaci mód","Learn mode","Učiaci mód","Læremodus");
		AddString("m14_panel1","Welcome to the Line Walking!\n\nChoose the type of tasks that\nyou want to practice and I\nwill show you how to solve them.","Vitaj v hre Čiarochôdza!\n\nVyber si typ príkladov, ktoré si chceš\nprecvičiť a ja ti ukážem ako ich\nvypočítať.","Velkommen til Linedans!\n\nVelg typen oppgave du\nvil øve på, så skal jeg\nvise deg hvordan du løser dem.");
		// The pass mark of 14 points is written into the text of each language, so it appears in
		// this and the next two panel texts as fixed wording.
		AddString("m14_panel2","Place the bird on the number \nyou think is the result,\npress Check and I will show\nyou if you were right.\n\nYou need at least 14 points to pass the level.","Potiahni vtáčika na číslo, o ktorom si\nmyslíš že je výsledkom príkladu a stlač\nskontroluj, aby ti ukázal či si sa nepomýlil.\n\nNa prejdenie levelu potrebuješ aspoň 14 bodov.","Plasser fuglen på tallet \ndu tror er riktig svar,\nklikk på Sjekk, så skal jeg vise\ndeg om du har riktig svar.\n\nDu trenger minst 14 poeng for å gå videre.");
		AddString("m14_panel3","Solve the problems.\nIf you make a mistake, \nbird will show you the correct \nsolution.\n\nYou need at least 14 points to pass the level.","Vypočítaj príklad.\nAk sa pomýliš, vtáčik ti ukáže ako to\nmalo byť správne.\n\nNa prejdenie levelu potrebuješ aspoň 14 bodov.","Løs oppgavene.\nHvis du gjør en feil, \nså vil fuglen vise deg riktig svar\n\nDu trenger minst 14 poeng for å gå videre.");
		AddString("m14_panel4","Solve the problems. For each problem\nyou have 2 attempts.\n\nYou need at least 14 points to pass the level.","Vypočítaj príklady. Na každý príklad\nmáš 2 pokusy.\n\nNa prejdenie levelu potrebuješ aspoň 14 bodov.","Løs oppgavene. For hver oppgave\nfår du 2 forsøk.\n\nDu må ha minst 14 poeng for å gå videre.");
		// The number of remaining attempts is fixed as 1 in the text; there is no placeholder for
		// it.
		AddString("Zle! Máš ešte 1 pokus","Wrong! You have 1 more attempt","Zle! Máš ešte 1 pokus","Feil, du har ett forsøk igjen.");
		// The English text ends with a space, so the correct result appended after it is separated
		// from "is" by that space; the other languages also end in a space.
		AddString("Zle! Výsledok mal byť ","Wrong! The result is ","Zle! Výsledok mal byť ","Feil, svaret er ");
		AddString("Znova","Again","Znova","Igjen");
		AddString("Ďalší","Next","Ďalší","Neste");
		AddString("Výsledok...","Result...","Výsledok...","Resultat...");
		AddString("Skontroluj","Check","Skontroluj","Sjekk");
		// Each level label is a separate key. "Level 5" is not registered, so Translate returns an
		// empty string for it.
		AddString("Level 1","Level 1","Level 1","Nivå 1");
		AddString("Level 2","Level 2","Level 2","Nivå 2");
		AddString("Level 3","Level 3","Level 3","Nivå 3");
		AddString("Level 4","Level 4","Level 4","Nivå 4");
		
		// M016
		AddString("LUMBERJACK", "Lumberjack","Drevorubač","Tømmerhogger’n");
		// Both the Lumberjack keys and their display texts use the typographic apostrophe in
		// Norwegian; since the key is ASCII, callers never need to type it.
		AddString("LUMBERJACK_WITH_BIGGER_FRACTION", "Big Lumberjack", "Veľký Drevorubač","Tømmerhogger’n sr.");
		AddString("LUMBERJACK_WITH_SMALLER_FRACTION", "Small Lumberjack", "Malý Drevorubač","Tømmerhogger’n jr.");
		AddString("Play", "Play", "Hraj","Spill");
		AddString("How to play", "How to play", "Ako hrať","Slik spiller du");
		AddString("Score", "Score", "Skóre","Poengsum");
		AddString("SLICE", "Slice", "Odrež","Del");
		AddString("This is", "This is", "Toto je","Dette er");
		// The adjacent literals joined with + are combined into one constant at compile time, so
		// the stored text has no break where the source lines split. The <color=red> tags are
		// Unity rich-text markup; they colour the phrase only where the receiving text component
		// has rich text enabled, and otherwise show as literal characters.
		AddString("GAME_EXAPLANATION_FOR_BIGGER", "This figure represents " +
												  "<color=red>given fraction</color>." +
												  " Slice the figure into two parts in order to make 1 whole.",
												  "Tento útvar reprezentuje <color=red>daný zlomok</color>." +
												  " Rozrež útvar na 2 časti tak, aby vznikol jeden celok.",
												   "Denne figuren representerer <color=red>gitt brøk</color>. Del figuren i to deler for å lage 1 hel.");
		// The English and Slovak sentences end without a full stop, while the Norwegian one has
		// one; the rich-text tags wrap the fraction phrase in all three languages.
		AddString("GAME_EXAPLANATION_FOR_SMALLER", "This figure represents 1 whole." +
												   " Slice <color=red>given fraction</color> from whole figure",
												   "Tento útvar reprezentuje celú časť." +
												   " Odrež <color=red>daný zlomok</color> z tohto útvaru",
													"Denne figuren representerer 1 hel. Skjær av <color=red>den gitte brøken</color> fra figuren.");
		AddString("Wrong slice.", "Wrong slice.", "Zlý rez.","Feil del");
		AddString("MARK_FOR_BIGGER", "Mark which part is 1 whole.", "Označ, ktorá časť je 1 celok.","Angi hvilken del som er 1 hel.");
		AddString("MARK_FOR_SMALLER", "Mark which part you want to slice off.","Označ, ktorú časť chceš odrezať.","Angi hvilken del du vil kutte vekk.");
		AddString("Well done.", "Well done.", "Výborne.","Flott!");
		// The Slovak and Norwegian texts end with a tab character, which is kept in the returned
		// string and affects spacing wherever the text is drawn.
		AddString(":-( Wrong part.", ":-( Wrong part.", ":-( Zlá časť.\t","Feil brøkdel.\t");
		AddString("Let me show you how to do it.", "Let me show you how to do it.", "Ukážem ti ako to spraviť.","Jeg skal vise deg.");
		AddString("Play again", "Play again", "Hrať znova","Spill igjen");
		AddString("Congratulations", "Congratulations", "Gratulujem","Gratulerer");
		// Uses two placeholders filled in order. For example, string.Format(text, 12, 20) gives
		// "You have finished the game.\nYour score is 12.\nMax score is 20". The Slovak text ends
		// with an extra trailing space.
		AddString("END_GAME_TEXT", 
		          "You have finished the game.\nYour score is {0}.\nMax score is {1}", 
		          "Skončil si hru.\nTvoje skóre je {0}.\nMaximálne skóre je {1}. ",
				  "Du har fullført spillet.\nPoengsummen din ble {0}.\nMaks poengsum er {1}.");
		

		// M017
		AddString("GONIOMETRY", "Trigono", "Trigono", "Trigono");
		// The Slovak texts carry an accent (Sínus, Kosínus) that the English and Norwegian ones do
		// not.
		AddString("GONIOMETRY_SINUS", "Sinus", "Sínus", "Sinus");
		AddString("GONIOMETRY_COSINUS", "Cosinus", "Kosínus", "Cosinus");
		AddString("LEVEL_DONE_SUCCESSFULY", "Level completed successfuly", "Level úspešne ukončený", "Nivå fullført");
		AddString("LEVEL_DONE_UNSUCCESSFULY", "Level not completed successfuly", "Level ukončený neúspešne", "Nivå ikke fullført");
		AddString("PLAY_NEXT_BUTTON", "Next level", "Ďalší level", "Neste nivå");
		AddString("OK_BUTTON", "OK", "OK", "OK");
		// The percent sign after {0} is literal. For example, string.Format(text, 75) gives "Your
		// score is 75%".
		AddString("YOUR_SCORE_IS", "Your score is {0}%", "Tvoje skóre je {0}%", "Poengsummen din er {0}%");
		// The slash-separated verbs are plain text; nothing here splits or formats them.
		AddString("LEARN_MODE_INFO", "By movement/increase/decrease change the graph and observe changes.",
		                             "Posunom/zväčšením/zmenšením meň graf a sleduj zmenu predpisu.",
									 "Endre på grafen og se hva som skjer.");
		AddString("PLAY_MODE_INFO", "Edit graph of the function to match prescribed function.",
		                            "Uprav graf funkcie tak, aby bol grafom predpísanej funkcie.",
									"Endre på grafen til funksjonen for å passe med oppgitt funksjon.");
		
		// M018
		AddString("STATEMENTS", "True or False", "Pravda či Nepravda","Sann eller usann");
		// "COMPLETE" and "Complete" would be separate keys. Only the upper-case form is registered
		// in this section.
		AddString("COMPLETE", "Complete", "Hotovo", "Fullført");
		AddString("TIME", "Time:", "Čas:", "Tid:");
		// A unit word with no number. Slovak "sekúnd" is the form for five or more and is stored
		// unchanged for any count.
		AddString("SECONDS", "seconds", "sekúnd", "sekunder");
		AddString("ATTEMPTS", "Attempts", "Pokusy", "Antall forsøk");
		AddString("SUCCESSFUL_ATTEMPTS", "Succesfull attempts", "Úspešné pokusy", "Antall riktige forsøk");
		AddString("ORIGINAL_EXPRESSION", "Original statement", "Pôvodný výrok", "Opprinnelig uttrykk");
		AddString("NEGATED_EXPRESSION", "Negating statement", "Negovaný výrok", "Negasjonen av uttrykket");
		// The escaped \" quotes put literal quotation marks inside the text around the button
		// label. The quoted label matches the ALL_SOLUTIONS wording only in English, Slovak and
		// Norwegian as written here.
		AddString("LEVEL_5_6_HELP_TEXT", "Try to find all possible truth values of the statements, for which the compound statement has given truth value. Confirm each of your solution by the green button. If you think that there are no other solution, go to another statement by using the button \"These are all the solutions\".",
		                                 "Nájdi všetky možné nastavenia pravdivostných hodnôt výrokov, pre ktoré má zložený výrok danú výslednú pravdivostnú hodnotu. Každé svoje riešenie potvrď zeleným tlačidlom. Ak si myslíš, že už žiadne iné riešenie neexistuje, choď na ďalší príklad pomocou tlačidla \"Toto sú všetky riešenia\".",
										 "Prøv og finn alle mulige sannhetsverdier av utsagnene, slik at det sammensatte uttrykket har oppgitt sannhetsverdi. Sjekk svaret ditt med den grønne knappen. Hvis du tror det ikke fins flere løsninger, gå til neste utsagn ved å trykke \"Dette er alle løsningene\".");
		AddString("FOUND_ALL", "You have found all solutions", "Našiel si všetky riešenia", "Du har funnet alle løsningene.");
		// Count forms by suffix: _1 for one, _234 for two to four, _5X for five or more, following
		// the Slovak noun endings riešenie, riešenia and riešení. For example, 1 gives "Vynechal
		// si 1 riešenie".
		AddString("MISSING_SOLUTIONS_1", "You missed {0} solution", "Vynechal si {0} riešenie", "Du mangler {0} løsning.");
		// For example, 3 missed solutions gives "Vynechal si 3 riešenia". The English and
		// Norwegian texts are the same as in _5X.
		AddString("MISSING_SOLUTIONS_234", "You missed {0} solutions", "Vynechal si {0} riešenia", "Du mangler {0} løsninger");
		// For example, 7 missed solutions gives "Vynechal si 7 riešení". The form has to be chosen
		// from the count before lookup, since Translate never inspects numbers.
		AddString("MISSING_SOLUTIONS_5X", "You missed {0} solutions", "Vynechal si {0} riešení", "Du mangler {0} løsninger");
		AddString("ALL_SOLUTIONS", "These are all the solutions", "Toto sú všetky riešenia", "Dette er alle løsningene");
		
		// M019
		AddString("QUAD_FUN", "QuadFun", "QuadFun", "QuadFun");
		// The colon is part of the stored text, so a round number appended directly would follow
		// it with no space.
		AddString("ROUND","Round:","Kolo:","Runde:");
		AddString("NEXT_ROUND", "Next round", "Ďalšie kolo", "Neste runde");
		// Each level hint is its own key, and a level number without a matching HINT_LEVEL entry
		// returns an empty string.
		AddString("HINT_LEVEL_1", "Join two equivalent quadratic expressions.", "Spoj dva ekvivalentné kvadratické výrazy.","Angi to like kvadratiske uttrykk.");
		AddString("HINT_LEVEL_2", "Assign the correct quadratic formula to the graph.", "Priraď ku grafu kvadratickej funkcie predpis kvadratickej funkcie.","Finn uttrykket som hører til grafen.");
		AddString("HINT_LEVEL_3", "Join two equivalent quadratic expressions, which both correspond to the graph.", "Spoj dva ekvivalentné kvadratické výrazy, ktoré korešpondujú s grafom kvadratickej funkcie.","Finn to uttrykk som begge passer til grafen.");
		AddString("HINT_LEVEL_4", "Join pair, which represents the same quadratic function", "Spoj navzájom si zodpovedajúcu dvojicu jednej kvadratickej funkcie.","Finn to like kvadratiske uttrykk.");
		
		// M020 - Hop
		AddString("Player 1", "Player 1", "Hráč 1","Spiller 1");
		// This key has no leading dash, so it is distinct from the "- Player"-style Slovak keys in
		// the M012 section.
		AddString("Player 2", "Player 2", "Hráč 2","Spiller 2");
		AddString("Set the first point to the marked area", "Set the first point to the marked area.", "Vlož prvý bod do vyznačeného priestoru.","Marker første punkt i det markerte området.");
		AddString("It is not your turn", "It is not your turn", "Nie si na ťahu","Det er ikke din tur");
		// The limit of two squares is written into the text in every language.
		AddString("Set second point. Maximum distance from the first point is two squares", "Set second point. Maximum distance from the first point is two squares.", "Vlož ďalší bod. Maximálna vzdialenosť od prvého bodu sú dve políčka.","Marker punkt nummer to. Maksimal distanse fra første punkt er to kvadrater.");
		AddString("Choose center of the symmetry from two new points", "Choose center of the symmetry from two new points.", "Za stred súmernosti zvoľ jeden z dvoch nových bodov.","Velg symmetrisentrum for to nye punkter.");
		AddString("Set point of the symmertry", "Set the point of the symmetry.", "Vlož bod, ktorý je symetrický podľa zvoleného stredu súmernosti.","Marker symmetrisentrum.");
		AddString("This point is not symmetric. Try it again", "This point is not reflection point. Try it again.", "Tento bod nie je súmerný. Skús to ešte raz.","Punktet skaper ikke punktsymmetri. Prøv igjen.");
		// All three texts are in capitals, so the casing is stored, not applied at display.
		AddString("WINNER", "WINNER", "VÍŤAZ","VINNER");
		AddString("Retry", "Retry", "Odveta","Prøv igjen");

		// M021 - Hop_TUTORIAL
		AddString("Skipping", "Skipping", "Preskakovaná","Skipping");
		// Most ids in this section are camelCase question/description pairs that are separate
		// keys, so each half has to be looked up on its own.
		AddString("Rules", "Rules", "Pravidlá", "Regler");
		// The Slovak and English questions ask how many players there are; the answer lives in the
		// separate multiplayerDescription entry.
		AddString("multiplayerQuestion", "For how many players is the game?", "Koľkí hráči hrajú preskakovanú?", "Hvor mange spillere?");
		AddString("multiplayerDescription", "The game is for two players.", "Hra je pre dvoch hráčov.", "Spillet er for to spillere.");
		AddString("winnerQuestion", "Who is the winner?", "Kto je víťaz?", "Hvem vinner?");
	    AddString("winnerDescription", "The player who earns more points", "Hráč ktorý získa viac bodov.", "Spilleren med flest poeng.");
		AddString("gameOverQuestion", "When the game ends?", "Kedy hra končí?", "Spillet slutter");
		AddString("gameOverDescription", "If you can not reflect reflection point in a selected center.", "Keď nie je možné zobraziť symetrický bod podľa zvoleného stredu.", "Hvis du ikke kan finne et symmetripunkt for valgte symmetrisentrum.");
		AddString("earnPointsQuestion", "How you get points?", "Za čo získavaš body?", "Hvordan du får poeng?");
	    // The point values 5, 3, 0 and the 15-point bonus are literal text here, so they change
	    // only when this text is edited. \n\t gives a new line with an indented item.
	    AddString("earnPointsDescription", "For correct reflection point:\n\t-first attempt: 5 points\n\t-second attempt: 3 points\n\t-third attempt: 0 points\nThe winner receives 15 bonus points", 
			                               "Za správne vloženie súmerného bodu:\n\t-prvý pokus: 5 bodov\n\t-druhý pokus: 3 body\n\t-tretí pokus: 0 bodov\nVíťaz hry získava 15 bonusových bodov.", "For korrekt punktsymmetri:\n\t-første forsøk: 5 poeng\n\t-andre forsøk: 3 poeng\n\t-tredje forsøk: 0 points\nVinneren får 15 bonuspoeng");
		// The id is a whole English paragraph with its own \n and \t escapes, different from the
		// English text stored for it. A caller must reproduce the id character for character, or
		// the lookup returns an empty string.
		AddString("-skipping is game for two players\n\n-winner of the game is player with more points at the end of the game\n\n-you can get points for correct set point of symmetry:\n\t\t-first try 5 points\n\t\t-second try 3 points\n\t\t-third try 0 points\n\t\t-winner of the game 15 points\n\n-if is not possible insert point to the chosen center of symetry, the game ends", 
		                          "-Skipping is game for two players\n\n-winner of the game is player with more points at the end of the game\n\n-you can earn points for correct reflection point:\n\t\t-first attempt 5 points\n\t\t-second attempt 3 points\n\t\t-third attempt 0 points\n\t\t-winner of the game earns 15 bonus points\n\n- if it is not possible to reflect reflection point in a selected center, the game ends", 
								  "-hru Preskakovaná hrajú dvaja hráči\n\n-víťaz je ten, kto má na konci hry viac bodov\n\n-body sa získavajú za správne vložený súmerný bod:\n\t\t-prvý pokus 5 bodov\n\t\t-druhý pokus 3 body\n\t\t-tretí pokus 0 bodov\n\t\t-víťaz hry 15 bodov\n\n-hra končí, keď nie je možné vložiť súmerný bod podľa zvoleného stredu súmernosti", 
								  "-skipping er et spill for to spillere\n\n-vinneren er den som har mest poeng når spillet er over.\n\n-du får poeng ved å sette inn punkter som er punktsymmetrisk med andre punkter på brettet.:\n\t\t-ett forsøk gir 5 poeng\n\t\t-To forsøk gir 3 poeng\n\t\t-Tre forsøk gir 0 poeng\n\t\t-vinneren får 15 poeng\n\n-hvis det ikke er mulig å legge til et punkt til valgte symmetrisentrum er spillet over");

		// M022
		AddString("Coordinate system", "Pointies", "Bodovaná","Koordinater");
		// "Next level" and "PLAY_NEXT_BUTTON" store the same English wording under two keys, so
		// the two texts are edited separately.
		AddString("Next level", "Next level", "Ďalší level","Neste nivå");
		AddString("Next point", "Next point", "Ďalší bod","Neste punkt");
		AddString("Coordinates", "Coordinates", "Súradnice","Koordinater");
		AddString("Result", "Result", "Výsledok","Resultat");
		AddString("Training", "Training", "Tréning","Øving");
		AddString("Teach", "Learn", "Učenie","Øv");
		AddString("coorSysLearnText", "Add a point anywhere in the coordinate system and see how the coordinates change", "Vlož bod na akékoľvek miesto súradnicovej sústavy a sleduj zmenu súradníc","Legg til et punkt hvor som helst i koordinatsystemet og se hvordan koordinatene endres");
		// The text ends with a space, ready for a score to be appended; there is no {0}
		// placeholder.
		AddString("Score027", "Your score is ", "Tvoje skóre je ","Dine poeng ");

		// M023
		AddString("Building houses", "Manhattan", "Manhattan","Manhattan");
		// Entries in this section use spaced ids such as "Build message 1", and the number is part
		// of the key.
		AddString("Build message 1", "Build the building according to its plan.", "Kliknutím na dané políčko postav stavbu podľa plánu.","Bygg huset etter tegningen");
		AddString("Build message 2", "Make the plan of given building.", "K stavbe urob jej plán.","Lag tegningen til den oppgitte bygningen.");
		AddString("Learn message", "Change the building or its plan and see how they are connected.", "Meň stavbu alebo jej plán a sleduj ako sú navzájom prepojené.","Endre bygningen eller planen");
		// The text contains "error(s)"; the parentheses are literal and nothing here picks
		// singular or plural.
		AddString("Bad message", "There are some error(s). Fix it!", "Máš nejaké chyby. Oprav ich!","Noe er feil. Korriger!");
		// Longer texts like this are returned as one line with no embedded breaks, so wrapping
		// depends on the text component.
		AddString("Delete message", "You can not delete the ground. If you do not want to delete anymore, click on hammer and build again.", "Nemôžeš vymazať zem. Ak nechceš mazať, klikni na kladivo a buduj.", "Du kan ikke slette bakken. Klikk på hammeren for å bygge noe nytt");
		AddString("Success build", "You have successfully passed this level.", "Úspešne si prešiel tento level.","Du har fullført nivået");
		AddString("Menu", "Menu", "Menu ", "Meny");
		AddString("Play building mode", "Building mode", "Mód stavania", "Byggemodus");
		// The English text begins with a space, which is kept in the returned string.
		AddString("Play ground plane mode", " Plan mode", "Mód plánu stavby", "Planleggingsmodus");
		AddString("Score so far", "Your score so far is:", "Tvoje doterajšie skóre:","Poeng så langt:");
		
		// M024
		AddString("Buliding houses 2", "Brooklyn", "Brooklyn","Brooklyn");
		// The key names the Slovak drawing term, while the English text shows the plainer "Top
		// view". Keys and display texts are independent.
		AddString("Ground plane", "Top view", "Pôdorys","Se ovenfra");
		AddString("Side view", "Side view", "Bokorys","Se fra siden");
		AddString("Delineation", "Front view", "Nárys","Se forfra");
		// The id "The winner" maps to a completion sentence, not a title.
		AddString("The winner", "You have successfuly passed this game", "Úspešne si prešiel túto hru","Du har fullført Husbygging 2");
		AddString("Successfully level", "You have successfully passed this level.", "Úspešne si prešiel tento level.","Du har fullført nivået.");
		AddString("Failure level", "You have failed this level.", "Tento level si neprešiel úspešne.","Du klarte ikke nivået.");
		// The single remaining attempt is fixed in the text in every language.
		AddString("Only one try", "You have some error(s). 1 attempt remaining.", "Máš nejaké chyby. Zostáva 1 pokus.","Du har noen feil. Ett forsøk igjen.");
		AddString("Front", "Front view", "Pohľad spredu","Forfra");
		AddString("Right", "Right view", "Pohľad zprava","Fra høyre");
		AddString("Up", "Top view", "Pohľad zhora","Sett ovenfra");
		// Each language gets its own continuation lines in the source, and they all go into a
		// single text entry.
		AddString("Architect description", "Mark the squares in the grid to create top view, front view and side view to the construction of the cubes.",
			              "Označ štvorce v sieti tak, aby si k uvedenej stavbe z kociek vytvoril pôdorys, nárys a bokorys.",
						  "Marker kvadratene i rutenettet for å se konstruksjonen ovenfra, fra siden og forfra.");
		
		// M025
		AddString("Statistics", "Statistico", "Statistico","Statistikk");
		// The Statistics keys are single capitalised words, so "average" in lower case would miss.
		AddString("Average", "Average", "Priemer","Gjennomsnitt");
		AddString("Median", "Median", "Medián","Median");
		// The id "Modus" is stored with "Mode" as its English display text; the Slovak text keeps
		// "Modus".
		AddString("Modus", "Mode", "Modus","Typetall");
		// The \n after the first phrase splits a heading from its instruction in all three texts.
		AddString("LearnLevel", "Learn level\n Move columns and watch how average, median and mode are changing.",
			  "Učenie\n Meň hodnoty stĺpcov a sleduj zmeny priemeru, mediánu a modusu.",
			  "Oppvarming\n Flytt på kolonnene og se hvordan gjennomsnitt, median og typetall endrer seg.");
		AddString("Level_1_2_description", "Change just one column so that the graph corresponds to the given average, median and mode.",
			              "Zmeň práve jeden stĺpec tak, aby graf zodpovedal danému priemeru, mediánu a modusu.",
						  "Endre på en kolonne slik at diagrammet passer til oppgitt gjennomsnitt, median og typetall.");
		AddString("Level_3_description", "Change at least two columns so that the graph corresponds to the given average, median and mode.",
			              "Zmeň aspoň dva stĺpce tak, aby graf zodpovedal priemeru, mediánu a modusu.",
						  "Endre på minst to kolonner slik at diagrammet passer med oppgitt gjennomsnitt, median og typetall.");
		AddString("Wrong message", "Your answer is incorrect", "Tvoja odpoveď nie je správna.","Det er nok feil.");
		AddString("Good message", "Your answer is correct", "Tvoja odpoveď je správna.", "Det er riktig!");
		// The trailing space after the sentence is part of the English text. The number in the id
		// separates the two median rules and is not a count.
		AddString("Median description 9", "If the size of dataset is odd, the median is the middle value of the arranged dataset. ", 
			            "Ak je rozsah súboru nepárny, medián je hodnota prostredného prvku (stĺpca) usporiadaného súboru.","Hvis størrelsen på datasettet er et oddetall vil medianen være den midterste verdien.");
		// Paired with the entry above. Which one to show depends on whether the dataset size is
		// odd or even, and Translate itself has no way to decide.
		AddString("Median description 10", "If the size of dataset is even, the median is the average of two middle values of the arranged dataset. ",
			             "Ak je rozsah súboru párny, medián je aritmetický priemer dvoch prostredných prvkov (stĺpcov) usporiadaného súboru.", "Hvis antallet observasjoner er et partall vil gjennomsnittet av de to midterste verdiene gi oss medianen.");
		AddString("Modus description", "The mode is the value that appears most often in a set of data. The dataset can have more than one mode or none.", 
			              "Modus je najčastejšie sa vyskytujúca hodnota súboru. Súbor môže mať aj viac modusov, alebo žiadny.","Typetall er den verdien som forekommer fleste ganger.");
		AddString("End screen 30", "You have successfuly passed the Statistics", "Úspešne si prešiel hru Štatistika","Du har klart hele statistikkspillet!");
		AddString("Learn info", "The task is to practice how variability of data affects the mean, median and mode of dataset. Keep trying to change graph’s columns and watch the changes of these characteristics.", 
			      "Tvojou úlohou je precvičiť si, ako variabilita hodnôt štatistického súboru ovplyvňuje jeho priemer, medián a modus. Skúšaj meniť stĺpce grafu a sleduj zmeny týchto charakteristík.",
				  "Hensikten med denne applikasjonen er å øve på hvordan variasjon i datasettet påvirker gjennomsnittet, medianen og typetallet. Endre på diagrammets kolonner og se på endringene.");
		// The scores per attempt (6, 4, 2) and the task and attempt counts are written into the
		// text, so they change only here. The English and Slovak texts have no space after the
		// full stop before "After" and "Po".
		AddString("Play info", "In the the playing mode you have 4 tasks in each level and 3 attempts for each task. If you solve the task correctly at the first attempt you earn 6 points, at the second attempt 4 points and 2 points at the third attempt.After the third unsuccessful attempt you automatically continue to the next task.", 
			      "V hracom móde máš pre každý level 4 úlohy a pre každú úlohu 3 pokusy. Ak budeš mať úlohu správne na prvý pokus získaš 6 bodov, na druhý 4 a na tretí 2 body.Po neúspešnom treťom pokuse pokračuješ automaticky na ďalšiu úlohu.",
				   "I spillmodus har du fire oppgaver på hvert nivå og tre forsøk på hver oppgave. Hvis du klarer oppgavene på første forsøk får du seks poeng, på andre forsøk fire poeng og på tredje forsøk to poeng. Etter tre feil blir du automatisk sendt til neste oppgave.");
		
		// M026
		AddString("PIECE_OF_MIND", "Piece of mind", "Kúsok mysle","Piece of mind");
		// The English "Draw" and Slovak "Nakresli" mean drawing, while the Norwegian text "Kutt"
		// means cut; each language's field is returned as stored.
		AddString("DRAW", "Draw", "Nakresli","Kutt");
		AddString("CORRECT", "Correct", "Správne","Riktig");
		AddString("INCORRECT", "Incorrect", "Nesprávne","Feil");
		AddString("SHOW_SOLUTION", "Show solution", "Ukáž riešenie","Vis løsning");
		// Registered under the M026 heading with a logi_ prefix shared by the M027 entries. Only
		// the exact key matters for lookup.
		AddString("logi_level_1_help", "Drag the logarithm of largest value into the result box.", 
			               "Do políčka v strede vlož logaritmus s najväčšou hodnotou.",
						   "Trekk logaritmen til den største verdien inn i resultatet.");
		
		
		// M027
		AddString("Logibum", "Logiboom", "Logibum","Logiboom");
		// The English text keeps a trailing space after the sentence.
		AddString("logi_learn_help", "Assign pairs of equivalent expressions. ", 
			      "Priraď k sebe ekvivalentné výrazy.",
				  "Sett sammen par av ekvivalente uttrykk.");
		// The sort order "smallest to largest" is stated in each language's text and is not read
		// from anything else.
		AddString("logi_level_2_help", "Deactivate the the bomb by arranging logarithms from smallest to largest value.", 
			               "Deaktivuj bombu uložením logaritmov od najmenšieho po najväčší.",
						   "Deaktiver bomben ved å sortere logaritmene fra minste til største verdi.");
		AddString("logi_level_3_help", "Assemble the given logarithm by available logarithms and operations.", 
			               "Vyskladaj zadaný logaritmus pomocou dostupných logaritmov a znakov operácií.",
						   "Sett sammen tilgjengelig logaritmer og operasjoner til rett svar.");
		// All three texts are stored in capitals.
		AddString("tap_for_continue", "TAP TO CONTINUE", "KLIKNI PRE POKRAČOVANIE","TRYKK FOR Å GÅ VIDERE");
		// Placed under the M027 heading but looked up like any other key.
		AddString("Finding Angle","Finding Angle","Hľadá sa Uhol","Finn vinkel");
		
		// M028
		AddString("M004_TEXT_DESCRIPTION", "Pick as many fishes as possible by setting swim direction.\nWatch out your oxygen level, increase it by picking additional tanks.", "Pozbieraj čo najviac rybičiek pomocou nastavenia smeru plávania.\nSleduj si úroven kyslíku, možeš si ju zvýšit zbieraním náhradných fliaš.","Ta så mange fisker som mulig ved å velge svømmeretning.\nPass på oksygennivået. Du kan øke det ved å treffe ekstra oksygentanker.");
		// "Game Over" and "GAME FINISHED" are separate keys with different wordings.
		AddString("Game Over", "Game Over", "Koniec Hry","Spillet er ferdig");
		AddString("Oxygen:", "Oxygen:", "Kyslík:","Oksygen:");
		AddString("Test Level", "Test Level","Test Level","Test nivå");
		// The text ends in a space, leaving room for an angle value to be appended; there is no
		// placeholder.
		AddString("Find treasure under angle ", "Find treasure under angle ","Nájdi poklad pod uhlom ","Finn skatten under vinkel ");
	}
	
	/// <summary>
	/// Adds one entry unless its id is already stored, so for any id only the first wording passed
	/// in is kept and later calls for it do nothing. Null texts are accepted and later come back
	/// from Translate as null.
	/// </summary>
	private static void AddString(string id_text, string en_text, string sk_text, string no_text){
		// This check keeps Dictionary.Add from throwing ArgumentException on a repeated id, which
		// is also why running AddTexts a second time is harmless. A null id_text still throws
		// ArgumentNullException here.
		if(AiMTranslator.m_texts.ContainsKey(id_text)){
			return;
		}

		// A struct local needs all three fields assigned before it can be passed to Add, or the
		// compiler reports use of an unassigned variable. A fourth language field would also have
		// to be set here.
		AiMTranslator.AiMMultiText text;
		text.en_text = en_text;
		text.sk_text = sk_text;
		text.no_text = no_text;
		// The struct is stored by value, so the table holds its own copy and later changes to the
		// local would not reach it.
		AiMTranslator.m_texts.Add(id_text, text);
	}
	
	/// <summary>
	/// A value type holding the three wordings of one id. Entries are copied in and out of the
	/// table, never shared, and Translate reads one field of the copy depending on the language
	/// code.
	/// </summary>
	private struct AiMMultiText{
		public string en_text;	// English
		public string sk_text;	// Slovak
		public string no_text;	// Norwegian
	}
}
