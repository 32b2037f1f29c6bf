-- Schema of Data\dbconfig.db3, the header plug-in's (torrilixHeader) database that HeaderPluginManager reads.
-- One row per name: the ISO code in lower case (GetCountryName/GetLanguageName look it up lower-cased),
-- its name in the display language, and the ISO code of that display language.
-- Rows with DisplayLanguage 'en' are the fallback when the set language has none.
CREATE TABLE Countries (
    Country TEXT NOT NULL,
    Localizedname TEXT NOT NULL,
    DisplayLanguage TEXT NOT NULL
);

CREATE TABLE Languages (
    Language TEXT NOT NULL,
    Localizedname TEXT NOT NULL,
    DisplayLanguage TEXT NOT NULL
);
