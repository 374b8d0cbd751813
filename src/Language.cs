/*
 * Keeps a static table of UI texts, in which every list holds one LanguageItem per language.
 * Initalise must run before any lookup: it creates availableCountryIds, appends the DE, EN and FR
 * entries to each list and selects EN. Other code selects a text with Find(x => x.country ==
 * CountryId). setCountryId switches the language and falls back to EN. The text lists are created
 * at type initialisation, while availableCountryIds is recreated on each Initalise call. A second
 * call would therefore append duplicate items, and Find would keep returning the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MoneyRunner
{
    public static class Language
    {
        //Hier kann man in dieser Klasse neue Sprachen hinzufügen. Alle Elemente in dieser Klasse enthalten Einträge in unterschiedlichen Sprachen
        //dabei steht immer eine CountryId für die jeweilige Sprache. zum hinzufügen von einer neuen CountryId : availableCountryIds.Add("NeueSpracheId");
        //daraufhin muss man für jede Liste einen neuen Eintrag hinzufügen, wobei die Sprache und der Text als Parameter angegeben wird.

        public static string CountryId { get; private set; }
        /// <summary>
        /// Null until Initalise runs, so calling setCountryId earlier throws
        /// NullReferenceException.
        /// </summary>
        public static List<string> availableCountryIds { get; private set; }

        /// <summary>
        /// Each list's position in the code carries no meaning; entries are found only by their
        /// country field, so the order of Add calls per language does not matter.
        /// </summary>
        public static List<LanguageItem> PremiumDescription = new List<LanguageItem>();
        public static List<LanguageItem> GoldenHeartDescription = new List<LanguageItem>();
        public static List<LanguageItem> HeartContainerDescription = new List<LanguageItem>();
        public static List<LanguageItem> buyItemText= new List<LanguageItem>();
        public static List<LanguageItem> buyItemNoMoneyText = new List<LanguageItem>();
        public static List<LanguageItem> closeAppText = new List<LanguageItem>();
        public static List<LanguageItem> closeLevelText = new List<LanguageItem>();
        public static List<LanguageItem> yesText = new List<LanguageItem>();
        public static List<LanguageItem> exitText = new List<LanguageItem>();
        public static List<LanguageItem> noText = new List<LanguageItem>();
        public static List<LanguageItem> hideText = new List<LanguageItem>();
        public static List<LanguageItem> PointShortHand = new List<LanguageItem>();
        public static List<LanguageItem> noMoreTries = new List<LanguageItem>();
        public static List<LanguageItem> buyText = new List<LanguageItem>();
        public static List<LanguageItem> waitText = new List<LanguageItem>();
        public static List<LanguageItem> noPremiumTime = new List<LanguageItem>();
        public static List<LanguageItem> goldenHeartDescr = new List<LanguageItem>();
        public static List<LanguageItem> redHeartDescr = new List<LanguageItem>();



        //Fügt neue Ländereinträge hinzu
        public static void Initalise()
        {
            availableCountryIds = new List<string>();

            //DEUTSCH

            availableCountryIds.Add("DE");
            // The capacities and times in these texts are fixed wording; nothing in this class
            // derives them from game values.
            PremiumDescription.Add(new LanguageItem("DE", "Premiumvorteile:\n- Keine Werbung!\n- Erhöhte Kapazität goldener Herzen (15 => 30)\n- Verküzte Regenerationszeit goldener Herzen (12 min => 6 min)"));
            // The embedded "\n" characters are the line breaks the text is drawn with, so longer
            // translations need their own breaks to fit.
            GoldenHeartDescription.Add(new LanguageItem("DE", "Fügt goldene Herzen hinzu, welche zum Starten eines Levels\nverbraucht werden. Es können mehr Herzen gekauft werden als die\nmaximale Kapazität erlaubt, jedoch werden keine neuen generiert.\nDie Kapazität liegt bei 15. Mit Premium bei 30"));
            HeartContainerDescription.Add(new LanguageItem("DE", "Fügt einen weiteren Herzcontainer permament hinzu.\n Das Limit liegt bei 6 Herzcontainern"));
            // The $$ItemName$$ and $$Price$$ markers are stored as they are; this class does not
            // replace them.
            buyItemText.Add(new LanguageItem("DE", "Möchten sie $$ItemName$$ für $$Price$$ kaufen?"));
            buyItemNoMoneyText.Add(new LanguageItem("DE", "Sie haben nicht genug ingame Währung."));
            closeAppText.Add(new LanguageItem("DE", "Möchten sie die App schließen?"));
            closeLevelText.Add(new LanguageItem("DE", "Möchten sie das Level beenden?"));
            exitText.Add(new LanguageItem("DE", "Verlassen"));
            yesText.Add(new LanguageItem("DE", "Ja"));
            noText.Add(new LanguageItem("DE", "Nein"));
            hideText.Add(new LanguageItem("DE", "Hide"));
            noMoreTries.Add(new LanguageItem("DE", "Sie verfügen nicht über genügend goldene Herzen um das Level zu starten. Sie können warten oder herzen kaufen."));
            waitText.Add(new LanguageItem("DE", "Warten"));
            buyText.Add(new LanguageItem("DE", "Kaufen"));
            PointShortHand.Add(new LanguageItem("DE", "Pkt"));
            // goldenHeartDescr and redHeartDescr are the lists InfoPage draws on its first and
            // second rows.
            goldenHeartDescr.Add(new LanguageItem("DE", "* Goldenes Herz.\n - Wird verbraucht, wenn ein Level gestartet wird.\n - Alle 12 min wird ein neues Hinzugefügt."));
            redHeartDescr.Add(new LanguageItem("DE", "* Rotes Herz.\n - Kann im Spiel gesammelt werden.\n - Wird verbraucht wenn der Spieler schaden nimmt."));
            noPremiumTime.Add(new LanguageItem("DE", "Kein Premium"));


            //ENGLISCH

            availableCountryIds.Add("EN");
            PremiumDescription.Add(new LanguageItem("EN", "Premium beneficial:\n- no ads!!\n- more capacity for golden hearts (15 => 30)\n- shortened regeneration Time for golden hearts (12 min => 6 min)"));
            GoldenHeartDescription.Add(new LanguageItem("EN", "Adds golden hearts which will be needed to Start a Level.\nYou can buy more hearts then the maximal capacity but you Wont\ngenerate new ones. The capacity is 15 ( with Premium 30)"));
            HeartContainerDescription.Add(new LanguageItem("EN", "Adds a new heart Container permanent.\nThe Limit is by 6."));
            // The placeholder spelling must match the DE and FR entries exactly for any
            // substitution to work in all languages.
            buyItemText.Add(new LanguageItem("EN", "Do you want to buy $$ItemName$$ for $$Price$$?"));
            buyItemNoMoneyText.Add(new LanguageItem("EN", "You have Not got enough ingame cash."));
            closeAppText.Add(new LanguageItem("EN", "Do you want to Quit the app?"));
            closeLevelText.Add(new LanguageItem("EN", "Do you want to Quit this Level?"));
            exitText.Add(new LanguageItem("EN","Exit"));
            yesText.Add(new LanguageItem("EN", "Yes"));
            noText.Add(new LanguageItem("EN", "No"));
            hideText.Add(new LanguageItem("EN", "Hide"));
            waitText.Add(new LanguageItem("EN", "Wait"));
            buyText.Add(new LanguageItem("EN", "Buy"));
            PointShortHand.Add(new LanguageItem("EN", "Pt"));
            noMoreTries.Add(new LanguageItem("EN", "You have Not got enough golden hearts to Start this Level. You Could wait or buy Them directly at our Shop."));
            goldenHeartDescr.Add(new LanguageItem("EN", "* Golden heart.\n- gets used when starting a new Level.\n- Every 12 mins a new One gets generatet."));
            redHeartDescr.Add(new LanguageItem("EN", "* Red heart.\n- Can be colected ingame.\n- Gets used when Player takes damage."));
            noPremiumTime.Add(new LanguageItem("EN", "No Premium"));


            //FRANZÖSISCH
            availableCountryIds.Add("FR");
            PremiumDescription.Add(new LanguageItem("FR", "Prime bénéfique:\n- aucune annonce!!\n- plus de capacité pour les coeurs d'or (15 => 30)\n- Raccourci Temps de régénération pour les coeurs d'or(12=>6min)"));
            GoldenHeartDescription.Add(new LanguageItem("FR", "Ajoute coeurs d'or qui seront nécessaires pour commencer un\nniveau. Vous pouvez acheter plus de coeurs alors la capacité\nmaximale, mais vous ne serez pas générer de nouvelles.\nLa capacité est de 15 (avec prime 30)"));
            HeartContainerDescription.Add(new LanguageItem("FR", "Ajoute un nouveau conteneur cardiaque permanent.\nLa limite est de 6."));
            buyItemText.Add(new LanguageItem("FR", "Voulez-vous acheter $$ItemName$$ pour $$Price$$?"));
            buyItemNoMoneyText.Add(new LanguageItem("FR", "Vous n'avez pas assez d'argent ingame."));
            closeAppText.Add(new LanguageItem("FR", "Voulez-vous quitter l'application?"));
            closeLevelText.Add(new LanguageItem("FR", "Voulez-vous quitter ce niveau?"));
            exitText.Add(new LanguageItem("FR", "Sortie"));
            yesText.Add(new LanguageItem("FR", "Oui"));
            noText.Add(new LanguageItem("FR", "Non"));
            hideText.Add(new LanguageItem("FR", "Cacher"));
            waitText.Add(new LanguageItem("FR", "Attendez"));
            buyText.Add(new LanguageItem("FR", "Acheter"));
            PointShortHand.Add(new LanguageItem("FR", "Pt"));
            noMoreTries.Add(new LanguageItem("FR", "Vous n'avez pas assez coeurs d'or pour commencer ce niveau. Vous pourriez attendre ou acheter directement dans notre boutique."));
            goldenHeartDescr.Add(new LanguageItem("FR", "* Coeur d'or.\n- obtient utilisé lors du démarrage d'un nouveau niveau.\n- Toutes les 12 minutes un nouveau One est généré."));
            redHeartDescr.Add(new LanguageItem("FR", "* Coeur rouge.\n- rouge peut être recueilli dans un jeu.\n- Obtient utilisé quand le joueur subit des dégâts."));
            noPremiumTime.Add(new LanguageItem("FR", "Aucune prime"));
            // Set last, after every list already holds an EN entry.
            CountryId = "EN";
        }


        //Ändert das ausgewählte Sprachpaket, unbekannte Ids fallen auf "EN" zurück.
        public static void setCountryId(string id)
        {
            // The comparison is exact and case-sensitive, so "de" or "en-US" falls back to "EN".
            if (availableCountryIds.Contains(id))
            {
                CountryId = id;
             
            }
            else
            {
                CountryId = "EN";
            }
        }
    }
    //Klasse für Übersetzungen: ein Text zusammen mit der CountryId seiner Sprache.
    public class LanguageItem
    {
        /// <summary>
        /// country must equal one of the ids in availableCountryIds for lookups to find this item.
        /// </summary>
        public string country { get; private set; }
        public string text { get; private set; }

        public LanguageItem(string country, string text)
        {
            this.country = country;
            this.text = text;
        }
    }
}
