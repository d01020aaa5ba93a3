/*
 * Builds an in-memory table of interface strings in several languages when the component wakes,
 * and hands them out on request. Awake fills one dictionary whose keys join an uppercase text ID
 * with a lowercase language name, so "QUIT" and "dutch" give the key "QUITdutch". GetText rebuilds
 * that same key from its two arguments, logs a message through Unity's debug log if the key is
 * absent, and then reads the entry. The dictionary is the only shared state: Awake writes it once
 * and GetText only reads it. Awake must therefore have run before any call to GetText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A MonoBehaviour, so it only works once attached to a GameObject. Nothing here is static, so
/// other scripts need a reference to that instance to call GetText.
/// </summary>
public class LocalisedText : MonoBehaviour
{
    // Use this for initialization
    void Awake ()
    {
        // The dictionary uses the default string comparer, which is ordinal and case-sensitive.
        // Keys such as "PLAYEnglish" or "playenglish" will not match the "PLAYenglish" entry added
        // below.
        _Text = new Dictionary<string, string>();

        #region Start Menu
        // Every entry follows the same pattern: the ID in capitals, immediately followed by the
        // language name in lower case, with no separator. Dictionary.Add throws an
        // ArgumentException if the key is already present. A repeated key anywhere in Awake
        // therefore stops the method at that call and leaves every later entry out of the table.
        _Text.Add("PLAYenglish", "Play");
        // Each ID block lists the same twelve language suffixes in the same order. A caller must
        // pass a suffix spelled exactly as it appears here, because this class does no mapping
        // from system language codes.
        _Text.Add("PLAYschinese", "开始游戏");
        _Text.Add("PLAYgerman", "Spielen");
        _Text.Add("PLAYfrench", "Jouer");
        _Text.Add("PLAYitalian", "Gioca");
        _Text.Add("PLAYspanish", "Jugar");
        _Text.Add("PLAYrussian", "Играть");
        // The portuguese and brazilian entries are separate keys even where the text is identical.
        // GetText never falls back from one language to another, so both must be present for each
        // ID.
        _Text.Add("PLAYportuguese", "Jogar");
        _Text.Add("PLAYbrazilian", "Jogar");
        _Text.Add("PLAYdutch", "Spelen");
        _Text.Add("PLAYgreek", "Παίξτε");
        // Strings are stored exactly as written and returned unchanged. This class applies no text
        // direction, shaping or font handling for any language.
        _Text.Add("PLAYarabic", "تشغيل");

        _Text.Add("SETTINGSenglish", "Settings");
        _Text.Add("SETTINGSschinese", "设置");
        _Text.Add("SETTINGSgerman", "Optionen");
        _Text.Add("SETTINGSfrench", "Paramètres");
        _Text.Add("SETTINGSitalian", "Impostazioni");
        _Text.Add("SETTINGSspanish", "Opciones");
        _Text.Add("SETTINGSrussian", "Настройки");
        _Text.Add("SETTINGSportuguese", "Opções");
        _Text.Add("SETTINGSbrazilian", "Opções");
        _Text.Add("SETTINGSdutch", "Opties");
        _Text.Add("SETTINGSgreek", "Ρυθμίσεις");
        _Text.Add("SETTINGSarabic", "الإعدادات");

        // Several values simply repeat the english text, such as the dutch one here. Every
        // language still needs its own key, because a missing pair is never filled in from
        // english.
        _Text.Add("HIGHSCORESenglish", "High scores");
        _Text.Add("HIGHSCORESschinese", "排行榜");
        _Text.Add("HIGHSCORESgerman", "Highscores");
        _Text.Add("HIGHSCORESfrench", "Meilleurs scores");
        _Text.Add("HIGHSCORESitalian", "Record");
        _Text.Add("HIGHSCORESspanish", "Highscores");
        _Text.Add("HIGHSCORESrussian", "Рекорды");
        _Text.Add("HIGHSCORESportuguese", "Maiores Pontuações");
        _Text.Add("HIGHSCORESbrazilian", "Highscores");
        _Text.Add("HIGHSCORESdutch", "High scores");
        _Text.Add("HIGHSCORESgreek", "Υψηλότερα Σκορ");
        _Text.Add("HIGHSCORESarabic", "درجات عالية");

        _Text.Add("CREDITSenglish", "Credits");
        _Text.Add("CREDITSschinese", "制作人员");
        _Text.Add("CREDITSgerman", "Credits");
        _Text.Add("CREDITSfrench", "Crédits");
        _Text.Add("CREDITSitalian", "Riconoscimenti");
        _Text.Add("CREDITSspanish", "Créditos");
        _Text.Add("CREDITSrussian", "Авторы");
        _Text.Add("CREDITSportuguese", "Créditos");
        _Text.Add("CREDITSbrazilian", "Créditos");
        _Text.Add("CREDITSdutch", "Credits");
        _Text.Add("CREDITSgreek", "Συντελεστές");
        _Text.Add("CREDITSarabic", "النقاط");

        // Adding a new language means adding one line per ID with the new suffix. If any ID is
        // left out, the gap only shows when that ID is requested in that language, as a log line
        // followed by an exception from GetText.
        _Text.Add("QUITenglish", "Quit");
        _Text.Add("QUITschinese", "退出游戏");
        _Text.Add("QUITgerman", "Ende");
        _Text.Add("QUITfrench", "Quitter");
        _Text.Add("QUITitalian", "Esci");
        _Text.Add("QUITspanish", "Salir");
        _Text.Add("QUITrussian", "Выход");
        _Text.Add("QUITportuguese", "Sair");
        _Text.Add("QUITbrazilian", "Sair");
        _Text.Add("QUITdutch", "Stoppen");
        _Text.Add("QUITgreek", "Εγκαταλείψτε");
        _Text.Add("QUITarabic", "خروج");
        #endregion
        #region HUD
        // Regions only group entries for reading; every entry goes into the one dictionary. An ID
        // must therefore be unique across all regions, not just within its own.
        _Text.Add("LEVELCOMPLETEenglish", "Level complete");
        _Text.Add("LEVELCOMPLETEschinese", "成功过关");
        _Text.Add("LEVELCOMPLETEgerman", "Level beendet");
        _Text.Add("LEVELCOMPLETEfrench", "Niveau terminé");
        _Text.Add("LEVELCOMPLETEitalian", "Livello completato");
        _Text.Add("LEVELCOMPLETEspanish", "Nivel completado");
        _Text.Add("LEVELCOMPLETErussian", "Уровень пройден");
        _Text.Add("LEVELCOMPLETEportuguese", "Nível completo");
        _Text.Add("LEVELCOMPLETEbrazilian", "Nível completo");
        _Text.Add("LEVELCOMPLETEdutch", "Level voltooid");
        _Text.Add("LEVELCOMPLETEgreek", "Ολοκλήρωση Επιπέδου");
        _Text.Add("LEVELCOMPLETEarabic", "اكتمل المستوى");

        // Translations differ widely in length; the french entry here is roughly twice the english
        // one. GetText returns the text as is, so fitting it into a label is left to whatever
        // displays it.
        _Text.Add("HACKINGenglish", "Hacking shield generator");
        _Text.Add("HACKINGschinese", "正在黑入护盾发生器");
        _Text.Add("HACKINGgerman", "Hacke Schildgenerator");
        _Text.Add("HACKINGfrench", "Piratage du générateur de bouclier en cours");
        _Text.Add("HACKINGitalian", "Intrusione nel generatore scudo");
        _Text.Add("HACKINGspanish", "Hackeando generador de escudo");
        _Text.Add("HACKINGrussian", "Взламываем генератор щита");
        _Text.Add("HACKINGportuguese", "Hackeando gerador de escudo");
        _Text.Add("HACKINGbrazilian", "Hackeando gerador de escudo");
        _Text.Add("HACKINGdutch", "Hacking schildgenerator");
        _Text.Add("HACKINGgreek", "Χακάρισμα Ασπιδογεννήτριας");
        _Text.Add("HACKINGarabic", "اختراق مولد الدروع");

        _Text.Add("FOLLOWenglish", "Follow");
        _Text.Add("FOLLOWschinese", "关注");
        _Text.Add("FOLLOWgerman", "Folgen");
        _Text.Add("FOLLOWfrench", "Suivre sur Twitter");
        _Text.Add("FOLLOWitalian", "Segui");
        _Text.Add("FOLLOWspanish", "Seguir");
        _Text.Add("FOLLOWrussian", "Следовать");
        _Text.Add("FOLLOWportuguese", "Prosseguir");
        _Text.Add("FOLLOWbrazilian", "Continuar");
        _Text.Add("FOLLOWdutch", "Volgen");
        _Text.Add("FOLLOWgreek", "Ακολούθησε");
        _Text.Add("FOLLOWarabic", "متابعة");
        #endregion
        #region Credits
        // BACK sits in the Credits region but, like every ID, can be looked up from any screen,
        // since lookup ignores regions entirely.
        _Text.Add("BACKenglish", "Back");
        _Text.Add("BACKschinese", "返回");
        _Text.Add("BACKgerman", "Zurück");
        _Text.Add("BACKfrench", "Retour");
        _Text.Add("BACKitalian", "Indietro");
        _Text.Add("BACKspanish", "Volver");
        _Text.Add("BACKrussian", "Назад");
        _Text.Add("BACKportuguese", "Voltar");
        _Text.Add("BACKbrazilian", "Voltar");
        _Text.Add("BACKdutch", "Terug");
        _Text.Add("BACKgreek", "Πίσω");
        _Text.Add("BACKarabic", "رجوع");

        _Text.Add("DESIGNenglish", "Design, code, art, music, sfx");
        _Text.Add("DESIGNschinese", "游戏设计,编程,美术,音乐,音效");
        _Text.Add("DESIGNgerman", "Design, Code, Art, Musik, Effekte");
        _Text.Add("DESIGNfrench", "Design, code, art, musique, sfx");
        _Text.Add("DESIGNitalian", "Design, programmazione, grafica, musica, effetti");
        _Text.Add("DESIGNspanish", "Diseño, programación, arte, música y sonido");
        _Text.Add("DESIGNrussian", "Дизайн, разработка, графика, музыка, звук");
        _Text.Add("DESIGNportuguese", "Design, programação, arte, música e efeitos sonoros");
        _Text.Add("DESIGNbrazilian", "Design, programação, arte, música e efeitos sonoros");
        _Text.Add("DESIGNdutch", "Ontwerp, code, art, muziek, sfx");
        _Text.Add("DESIGNgreek", "Σχεδιασμός,κώδικας,καλλιτεχνική επιμέλεια,εφέ ήχου");
        _Text.Add("DESIGNarabic", "تصميم، كود، فن، موسيقى، المؤثرات الصوتية");

        // Characters such as the ampersand and apostrophe are stored as plain text. This class
        // neither escapes nor interprets them, and callers receive them unchanged.
        _Text.Add("COVERenglish", "Cover art, splash screen & icon");
        _Text.Add("COVERschinese", "封面插画，启动画面和图标");
        _Text.Add("COVERgerman", "Cover Art, Splash Screen & Icon");
        _Text.Add("COVERfrench", "Image d'introduction, écran d'accueil & icône");
        _Text.Add("COVERitalian", "Grafica di copertina, schermata iniziale e icona");
        _Text.Add("COVERspanish", "Arte de portada, pantalla de inicio, e ícono");
        _Text.Add("COVERrussian", "Иллюстрация обложки, заставка и значок");
        _Text.Add("COVERportuguese", "Arte da capa, ecrã inicial e ícone");
        _Text.Add("COVERbrazilian", "Arte da capa, tela inicial e ícone");
        _Text.Add("COVERdutch", "Cover art, splash screen & icoon");
        _Text.Add("COVERgreek", "Cover Art,εισαγωγική οθονη και εικονιδιο");
        _Text.Add("COVERarabic", "رسم الغلاف والشاشة الافتتاحية والأيقونة");

        _Text.Add("SKYBOXenglish", "Skybox art");
        _Text.Add("SKYBOXschinese", "天空球美术");
        _Text.Add("SKYBOXgerman", "Skybox Art");
        _Text.Add("SKYBOXfrench", "Skybox art");
        _Text.Add("SKYBOXitalian", "Grafica Skybox");
        _Text.Add("SKYBOXspanish", "Arte de skybox");
        _Text.Add("SKYBOXrussian", "Скайбоксы");
        _Text.Add("SKYBOXportuguese", "Arte de Skybox");
        _Text.Add("SKYBOXbrazilian", "Arte do Skybox");
        _Text.Add("SKYBOXdutch", "Skybox art");
        _Text.Add("SKYBOXgreek", "Skybox Art");
        _Text.Add("SKYBOXarabic", "فن Skybox");

        _Text.Add("TRANSLATIONenglish", "Translation");
        _Text.Add("TRANSLATIONschinese", "翻译");
        _Text.Add("TRANSLATIONgerman", "Übersetzung");
        _Text.Add("TRANSLATIONfrench", "Traduction");
        _Text.Add("TRANSLATIONitalian", "Traduzione");
        _Text.Add("TRANSLATIONspanish", "Traducción");
        _Text.Add("TRANSLATIONrussian", "Перевод");
        _Text.Add("TRANSLATIONportuguese", "Tradução");
        _Text.Add("TRANSLATIONbrazilian", "Tradução");
        _Text.Add("TRANSLATIONdutch", "Vertaling");
        _Text.Add("TRANSLATIONgreek", "Μετάφραση");
        _Text.Add("TRANSLATIONarabic", "الترجمة");

        _Text.Add("INSPIRATIONenglish", "Inspiration");
        _Text.Add("INSPIRATIONschinese", "灵感来源");
        _Text.Add("INSPIRATIONgerman", "Inspiration");
        _Text.Add("INSPIRATIONfrench", "Inspiration");
        _Text.Add("INSPIRATIONitalian", "Ispirazione");
        _Text.Add("INSPIRATIONspanish", "Inspiración");
        _Text.Add("INSPIRATIONrussian", "Источник вдохновения");
        _Text.Add("INSPIRATIONportuguese", "Inspiração");
        _Text.Add("INSPIRATIONbrazilian", "Inspiração");
        _Text.Add("INSPIRATIONdutch", "Inspiratie");
        _Text.Add("INSPIRATIONgreek", "Έμπνευση");
        _Text.Add("INSPIRATIONarabic", "إلهام");

        _Text.Add("THANKSenglish", "Thanks");
        _Text.Add("THANKSschinese", "鸣谢");
        _Text.Add("THANKSgerman", "Danksagung");
        _Text.Add("THANKSfrench", "Remerciements");
        _Text.Add("THANKSitalian", "Ringraziamenti");
        _Text.Add("THANKSspanish", "Agradecimientos");
        _Text.Add("THANKSrussian", "Благодарности");
        _Text.Add("THANKSportuguese", "Agradecimentos");
        _Text.Add("THANKSbrazilian", "Agradecimentos");
        _Text.Add("THANKSdutch", "Met dank aan");
        _Text.Add("THANKSgreek", "Ευχαριστίες");
        _Text.Add("THANKSarabic", "شكرا");

        // IDs may contain digits, since the key is just the joined string. For example, "KEPLER1"
        // plus "english" gives "KEPLER1english", so a caller must include the digit as part of the
        // ID.
        _Text.Add("KEPLER1english", "Kepler 1 - Earth defence deep space monitoring station");
        _Text.Add("KEPLER1schinese", "开普勒1号 - 地球深空防御监测站");
        _Text.Add("KEPLER1german", "Kepler 1 - Tiefenraumbeobachtungsstation der terranischen Verteidigungskräfte");
        _Text.Add("KEPLER1french", "Kepler 1 - Station de contrôle spatial de défense terrestre");
        _Text.Add("KEPLER1italian", "Kepler 1 - Stazione di monitoraggio della difesa terrestre nello spazio esterno");
        _Text.Add("KEPLER1spanish", "Kepler 1 – Estación terrestre de defensa para monitoreo de espacio profundo");
        _Text.Add("KEPLER1russian", "Земная военная станция наблюдения за дальним космосом «Кеплер 1»");
        _Text.Add("KEPLER1portuguese", "Kepler 1 - Estação terrestre de defesa para monitoramento do espaço profundo.");
        _Text.Add("KEPLER1brazilian", "Kepler 1 - Estação terrestre de defesa para monitoramento do espaço profundo.");
        _Text.Add("KEPLER1dutch", "Kepler 1 - Aardse verdediging deep space monitor station");
        _Text.Add("KEPLER1greek", "Kepler 1 - Σταθμός Αμυνας και Παρακολούθησης Βαθιού Διαστήματος Γης ");
        _Text.Add("KEPLER1arabic", "كيبلر 1 - محطة رصد الفضاء العميق للدفاع عن الأرض");

        // No case conversion happens anywhere here. Each language's entry comes back in whatever
        // capitalisation it was stored with.
        _Text.Add("CONGRATSenglish", "CONGRATULATIONS ON YOUR DEFEAT OF THE PROMETHIUM ARMADA, HOWEVER, THE PRESIDENT HAS DECREED THERE SHOULD BE ABSOLUTELY NO WITNESSES - GOODBYE COMMANDER BRAYBROOK!");
        _Text.Add("CONGRATSschinese", "祝贺你击败了煞星舰队. 然而, 中央已经决定了, 不能有任何目击者活下来 --  杜雷博指挥官, 一路走好!");
        _Text.Add("CONGRATSgerman", "Herzlichen Glückwunsch zu Ihrem Sieg über die Promethiumflotte. Allerdings hat der Präsident entschieden, dass es keine Zeugen geben darf - leben Sie wohl, Commander Baybrook!");
        _Text.Add("CONGRATSfrench", "FÉLICITATIONS POUR VOTRE VICTOIRE SUR L'ARMADA PROMETHIUM, MAIS LE PRÉSIDENT A DÉCRÉTÉ QU'IL NE DEVAIT Y AVOIR ABSOLUMENT AUCUN TÉMOIN. AU REVOIR, COMMANDANT BRAYBROOK !");
        _Text.Add("CONGRATSitalian", "CONGRATULAZIONI PER AVER SCONFITTO L'ARMATA PROMETHIUM. TUTTAVIA, IL PRESIDENTE HA DECISO CHE NON DEVE RESTARE ASSOLUTAMENTE NESSUN TESTIMONE. ADDIO, COMANDANTE BRAYBROOK!");
        _Text.Add("CONGRATSspanish", "Felicitaciones por derrotar la armada de Promethium, sin embargo, el presidente ha decretado que no debe quedar absolutamente ningún testigo - ¡adiós comandante Braybook!");
        _Text.Add("CONGRATSrussian", "ПОЗДРАВЛЯЕМ, ВЫ ПОБЕДИЛИ АРМАДУ «ПРОМЕТИЙ». К СОЖАЛЕНИЮ, ПРЕЗИДЕНТ РАСПОРЯДИЛСЯ ИСКЛЮЧИТЬ НАЛИЧИЕ ЛЮБЫХ СВИДЕТЕЛЕЙ. ПРОЩАЙТЕ, КОММАНДЕР БРЕЙБРУК!");
        _Text.Add("CONGRATSportuguese", "PARABÉNS POR DERROTAR A ARMADA DOS PROMETHIUM, ENTRETANTO, O PRESIDENTE DECRETOU QUE NÃO DEVE EXISTIR ABSOLUTAMENTE NENHUMA TESTEMUNHA - ADEUS COMANDANTE BRAYBROOK!");
        _Text.Add("CONGRATSbrazilian", "PARABÉNS POR DERROTAR A ARMADA DOS PROMETHIUM, ENTRETANTO, O PRESIDENTE DECRETOU QUE NÃO DEVE EXISTIR ABSOLUTAMENTE NENHUMA TESTEMUNHA - ADEUS COMANDANTE BRAYBROOK!");
        _Text.Add("CONGRATSdutch", "GEFELICITEERD MET HET VERSLAAN VAN DE PROMETHIUM VLOOT. ECHTER HEEFT DE PRESIDENT BEPAALD DAT ER GEEN GETUIGEN MOGEN ZIJN - DAG COMMANDANT BRAYBROOK!");
        _Text.Add("CONGRATSgreek", "ΣΥΓΧΑΡΗΤΗΡΙΑ ΓΙΑ ΤΗΝ ΝΙΚΗ ΣΟΥ ΕΠΙ ΤΗΣ ΑΡΜΑΔΑΣ PROMETHIUM, ΔΥΣΤΥΧΩΣ,Ο ΠΡΟΕΔΡΟΣ ΑΠΟΦΑΣΙΣΕ ΟΤΙ ΔΕΝ ΠΡΕΠΕΙ ΝΑ ΥΠΑΡΞΕΙ ΚΑΝΕΙΣ ΕΠΙΖΩΝ ΜΑΡΤΥΡΑΣ - ΑΝΤΙΟ ΔΙΟΙΚΗΤΗ BRAYBROOK! ");
        _Text.Add("CONGRATSarabic", "تهانينا على هزيمة أرمادا بروميثيوم، غير أن الرئيس حكم بأنه لن يكون هناك أي شهود، وداعا أيها القائد برايبروك!");

        // Awake runs once per component instance, so every string for every language is built in
        // memory at start-up, even if only one language is ever requested.
        _Text.Add("FAILUREenglish", "YOUR FAILURE HAS DOOMED US ALL COMMANDER BRAYBROOK!");
        _Text.Add("FAILUREschinese", "杜雷博指挥官, 因为你的失败, 全人类毁灭了!");
        _Text.Add("FAILUREgerman", "Sie haben versagt, Commander Baybrook. Jetzt ist alles verloren!");
        _Text.Add("FAILUREfrench", "VOTRE DÉFAITE NOUS A TOUS CONDAMNÉS, COMMANDANT BRAYBROOK !");
        _Text.Add("FAILUREitalian", "IL TUO FALLIMENTO CI HA CONDANNATI TUTTI, COMANDANTE BRAYBROOK!");
        _Text.Add("FAILUREspanish", "¡Comandante Braybook, su fracaso nos ha condenado a todos!");
        _Text.Add("FAILURErussian", "ВЫ ПОТЕРПЕЛИ НЕУДАЧУ, КОММАНДЕР БРЕЙБРУК. МЫ ВСЕ ОБРЕЧЕНЫ!");
        _Text.Add("FAILUREportuguese", "O SEU FRACASSO CONDENOU-NOS A TODOS, COMANDANTE BRAYBROOK!");
        _Text.Add("FAILUREbrazilian", "SEU FRACASSO CONDENOU A TODOS NÓS, COMANDANTE BRAYBROOK!");
        _Text.Add("FAILUREdutch", "JOUW FALEN BRENGT IEDEREEN VERDOEMENIS COMMANDANT BRAYBROOK!");
        _Text.Add("FAILUREgreek", "Η ΑΠΟΤΥΧΙΑ ΣΟΥ ΜΑΣ ΚΑΤΑΔΙΚΑΣΕ ΟΛΟΥΣ ΔΙΟΙΚΗΤΗ BRAYBROOK!");
        _Text.Add("FAILUREarabic", "فشلك دمرنا جميعا أيها القائد برايبروك!");
        #endregion
        #region Options
        // These option labels use the same ID-plus-language key as all other entries. Renaming an
        // ID here means every caller still passing the old ID will take the missing-key path in
        // GetText.
        _Text.Add("MUSICVOLUMEenglish", "Music volume");
        _Text.Add("MUSICVOLUMEschinese", "音乐音量");
        _Text.Add("MUSICVOLUMEgerman", "Musiklautstärke");
        _Text.Add("MUSICVOLUMEfrench", "Volume de la musique");
        _Text.Add("MUSICVOLUMEitalian", "Volume musica");
        _Text.Add("MUSICVOLUMEspanish", "Volumen de la música");
        _Text.Add("MUSICVOLUMErussian", "Громкость музыки");
        _Text.Add("MUSICVOLUMEportuguese", "Volume da música");
        _Text.Add("MUSICVOLUMEbrazilian", "Volume da música");
        _Text.Add("MUSICVOLUMEdutch", "Muziekvolume");
        _Text.Add("MUSICVOLUMEgreek", "Ένταση Μουσικής");
        _Text.Add("MUSICVOLUMEarabic", "مستوى الموسيقى");

        _Text.Add("SFXVOLUMEenglish", "SFX volume");
        _Text.Add("SFXVOLUMEschinese", "音效音量");
        _Text.Add("SFXVOLUMEgerman", "Effektlautstärke");
        _Text.Add("SFXVOLUMEfrench", "Volume des effets sonores");
        _Text.Add("SFXVOLUMEitalian", "Volume effetti");
        _Text.Add("SFXVOLUMEspanish", "Volumen del sonido");
        _Text.Add("SFXVOLUMErussian", "Громкость звука");
        _Text.Add("SFXVOLUMEportuguese", "Volume dos efeitos sonoros");
        _Text.Add("SFXVOLUMEbrazilian", "Volume dos efeitos sonoros");
        _Text.Add("SFXVOLUMEdutch", "SFX-volume");
        _Text.Add("SFXVOLUMEgreek", "Ένταση Εφέ Ήχου");
        _Text.Add("SFXVOLUMEarabic", "مستوى المؤشرات الصوتية");

        _Text.Add("RESOLUTIONenglish", "Resolution");
        _Text.Add("RESOLUTIONschinese", "分辨率");
        _Text.Add("RESOLUTIONgerman", "Bildschirmauflösung");
        _Text.Add("RESOLUTIONfrench", "Résolution");
        _Text.Add("RESOLUTIONitalian", "Risoluzione");
        _Text.Add("RESOLUTIONspanish", "Resolución");
        _Text.Add("RESOLUTIONrussian", "Разрешение");
        _Text.Add("RESOLUTIONportuguese", "Resolução");
        _Text.Add("RESOLUTIONbrazilian", "Resolução");
        _Text.Add("RESOLUTIONdutch", "Resolutie");
        _Text.Add("RESOLUTIONgreek", "Ανάλυση Γραφικών");
        _Text.Add("RESOLUTIONarabic", "الدقة");

        // LEFTANDRIGHT and RESCHANGE share their first clause but are independent keys. Editing
        // one translation does not change the other, and each caller chooses which one it asks
        // for.
        _Text.Add("LEFTANDRIGHTenglish", "left and right to change");
        _Text.Add("LEFTANDRIGHTschinese", "使用左右键更改");
        _Text.Add("LEFTANDRIGHTgerman", "links und rechts zum Ändern");
        _Text.Add("LEFTANDRIGHTfrench", "gauche et droite pour ajuster");
        _Text.Add("LEFTANDRIGHTitalian", "sinistra e destra per cambiare");
        _Text.Add("LEFTANDRIGHTspanish", "izquierda y derecha para cambiar");
        _Text.Add("LEFTANDRIGHTrussian", "вправо и влево для смены");
        _Text.Add("LEFTANDRIGHTportuguese", "esquerda ou direita para trocar");
        _Text.Add("LEFTANDRIGHTbrazilian", "esquerda ou direita para trocar");
        _Text.Add("LEFTANDRIGHTdutch", "Links en rights om aan te passen");
        _Text.Add("LEFTANDRIGHTgreek", "Δεξιά και αριστερά για αλλαγή");
        _Text.Add("LEFTANDRIGHTarabic", "يساراً ويميناً للتغيير");

        _Text.Add("RESCHANGEenglish", "left and right to change, any button or space to apply");
        _Text.Add("RESCHANGEschinese", "使用左右键更改, 任意按钮或空格键确认");
        _Text.Add("RESCHANGEgerman", "links und rechts zum Ändern, Button oder Leertaste zum Übernehmen");
        _Text.Add("RESCHANGEfrench", "gauche et droite pour ajuster, n'importe quelle touche ou Espace pour appliquer");
        _Text.Add("RESCHANGEitalian", "sinistra e destra per cambiare, qualsiasi comando per applicare");
        _Text.Add("RESCHANGEspanish", "izquierda y derecha para cambiar, cualquier botón o barra espaciadora para aplicar");
        _Text.Add("RESCHANGErussian", "вправо и влево для смены, любая клавиша или пробел для выбора");
        _Text.Add("RESCHANGEportuguese", "Esquerda ou direita para trocar, qualquer botão ou barra de espaços para aplicar");
        _Text.Add("RESCHANGEbrazilian", "Esquerda ou direita para trocar, qualquer botão ou barra de espaços para aplicar");
        _Text.Add("RESCHANGEdutch", "Links en rights om aan te passen, druk op een willekeurige knop of spatie om te bevestigen");
        _Text.Add("RESCHANGEgreek", "Δεξιά και αριστερά για αλλαγή,οποιοδήποτε κουμπί η το space για εφαρμογή");
        _Text.Add("RESCHANGEarabic", "يساراً ويميناً للتغيير، أو أي زر أو المسافة للتطبيق");
        #endregion
        #region High Scores
        // Values may carry punctuation, as the french entry's trailing colon shows. Callers
        // receive exactly what is stored here.
        _Text.Add("OBSESSIVEenglish", "Obsessive bonus");
        _Text.Add("OBSESSIVEschinese", "全歼加成");
        _Text.Add("OBSESSIVEgerman", "Komplettistenbonus");
        _Text.Add("OBSESSIVEfrench", "Bonus obsessif :");
        _Text.Add("OBSESSIVEitalian", "Bonus ossessione");
        _Text.Add("OBSESSIVEspanish", "Bonus Obsesivo");
        _Text.Add("OBSESSIVErussian", "Бонус ярости");
        _Text.Add("OBSESSIVEportuguese", "Bónus Obsessivo");
        _Text.Add("OBSESSIVEbrazilian", "Bônus Obsessivo");
        _Text.Add("OBSESSIVEdutch", "Obsessive bonus");
        _Text.Add("OBSESSIVEgreek", "Συμπληρωματικό Bonus");
        _Text.Add("OBSESSIVEarabic", "مكافأة ضخمة");

        // The english text starts with "of", so it reads as the tail of a phrase. GetText only
        // returns the fragment and does no joining with any number or prefix.
        _Text.Add("TOTALenglish", "of total enemy eliminated");
        _Text.Add("TOTALschinese", "的敌人被歼灭");
        _Text.Add("TOTALgerman", "aller Feinde eliminiert");
        _Text.Add("TOTALfrench", "du total d'ennemis éliminés");
        _Text.Add("TOTALitalian", "di tutti i nemici eliminati");
        _Text.Add("TOTALspanish", "de los enemigos totales eliminados");
        _Text.Add("TOTALrussian", "всего врагов уничтожено");
        _Text.Add("TOTALportuguese", "Total de inimigos destruídos");
        _Text.Add("TOTALbrazilian", "Total de inimigos destruídos");
        _Text.Add("TOTALdutch", "voor totaal aantal vernietigde vijanden");
        _Text.Add("TOTALgreek", "Τελικό σύνολο εξουδετερωμένων εχθρών");
        _Text.Add("TOTALarabic", "من إجمالي الأعداء الذين تم القضاء عليهم");
        #endregion
        #region Pause & Game Over
        // A new screen's strings can go in a new region or an existing one. Only the key matters
        // to lookup, and region markers have no effect at run time.
        _Text.Add("PAUSEDenglish", "Game Paused");
        _Text.Add("PAUSEDschinese", "游戏暂停");
        _Text.Add("PAUSEDgerman", "Spiel Pausiert");
        _Text.Add("PAUSEDfrench", "Pause");
        _Text.Add("PAUSEDitalian", "Gioco in pausa");
        _Text.Add("PAUSEDspanish", "Juego Pausado");
        _Text.Add("PAUSEDrussian", "Пауза");
        _Text.Add("PAUSEDportuguese", "Pausa");
        _Text.Add("PAUSEDbrazilian", "Pausa");
        _Text.Add("PAUSEDdutch", "Gepauzeerd");
        _Text.Add("PAUSEDgreek", "Παύση Παιχνιδίου");
        _Text.Add("PAUSEDarabic", "تم إيقاف اللعبة مؤقتاً");

        // Values need not be unique: CONTINUEarabic holds the same text as FOLLOWarabic. This is
        // allowed because Add only checks keys.
        _Text.Add("CONTINUEenglish", "Continue");
        _Text.Add("CONTINUEschinese", "继续游戏");
        _Text.Add("CONTINUEgerman", "Fortsetzen");
        _Text.Add("CONTINUEfrench", "Continuer");
        _Text.Add("CONTINUEitalian", "Continua");
        _Text.Add("CONTINUEspanish", "Continuar");
        _Text.Add("CONTINUErussian", "Продолжить");
        _Text.Add("CONTINUEportuguese", "Prosseguir");
        _Text.Add("CONTINUEbrazilian", "Continue");
        _Text.Add("CONTINUEdutch", "Vervolgen");
        _Text.Add("CONTINUEgreek", "Συνέχεια");
        _Text.Add("CONTINUEarabic", "متابعة");

        // Adding a new ID means a fresh block of twelve Add calls with distinct keys. Callers must
        // then pass the new ID string exactly as written here.
        _Text.Add("GAMEOVERenglish", "Game Over");
        _Text.Add("GAMEOVERschinese", "游戏结束");
        _Text.Add("GAMEOVERgerman", "Spiel ist aus");
        _Text.Add("GAMEOVERfrench", "Game over");
        _Text.Add("GAMEOVERitalian", "Game over");
        _Text.Add("GAMEOVERspanish", "Juego Terminado");
        _Text.Add("GAMEOVERrussian", "Игра окончена");
        _Text.Add("GAMEOVERportuguese", "Fim do Jogo");
        _Text.Add("GAMEOVERbrazilian", "Game Over");
        _Text.Add("GAMEOVERdutch", "Game Over");
        _Text.Add("GAMEOVERgreek", "Τέλος Παιχνιδιού");
        _Text.Add("GAMEOVERarabic", "انتهت اللعبة");
        #endregion
    }

    /// <summary>
    /// Looks up one translated string by joining the ID and language into a key. For
    /// GetText("SETTINGS", "german") the key is "SETTINGSgerman" and the method returns "Optionen".
    /// C# string concatenation treats a null argument as empty, so GetText(null, "english") looks
    /// for the key "english"; no entry uses it, so the call takes the missing-key path. If Awake
    /// has not run yet, _Text is still null and the first dictionary access throws a
    /// NullReferenceException.
    /// </summary>
    public string GetText(string pID, string pLanguage)
    {
        // The key is built here, again in the log message and again in the return. All three use
        // the same two arguments, so they are always the same string.
        if (!_Text.ContainsKey(pID + "" + pLanguage))
        {
            // Debug.Log writes an ordinary log message and does not stop execution. Control falls
            // through to the lookup below whether or not the key was found.
            Debug.Log("Text database does not contain the " + pID + "" + pLanguage + " Key!");
        }
        // The dictionary indexer throws KeyNotFoundException for an absent key. A missing entry
        // therefore reaches the caller as that exception, right after the log line, and never as a
        // null result.
        return _Text[pID + "" + pLanguage];
    }

    /// <summary>
    /// Private and assigned only in Awake. No method here adds, removes or changes entries
    /// afterwards, so the table holds exactly what Awake added for the life of the component.
    /// </summary>
    private Dictionary<string, string> _Text;
}
