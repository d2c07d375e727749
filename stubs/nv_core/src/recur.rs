// Repeat rules and quick add: the free functions the task dialogs call (step, preview, describe,
// parse a quick-add line, resolve @member and +team mentions). Dates are `YYYY-MM-DD` days.

use crate::ffi::{arg, arg_opt_str, arg_str, ret, ret_str, CoreError, RustBuffer};
use crate::pages::u16len;
use crate::people::WorkspaceMember;
use crate::store::{civil, days_from_civil};
use crate::tasks::TaskTeam;

#[derive(Default, Clone, Debug, PartialEq)]
pub struct NthWeekday {
    pub n: i8,
    /// 0 = Sunday .. 6 = Saturday
    pub weekday: u8,
}
persist!(NthWeekday { n, weekday });

/// freq: "day", "weekday", "week", "month" or "year"; basis: "due" (default) or "completion".
#[derive(Default, Clone, Debug, PartialEq)]
pub struct TaskRecurrence {
    pub freq: String,
    pub interval: Option<u32>,
    pub by_weekday: Option<Vec<u32>>,
    pub by_month_day: Option<i32>,
    pub by_nth_weekday: Option<NthWeekday>,
    pub until: Option<String>,
    pub count: Option<u32>,
    pub basis: Option<String>,
}
persist!(TaskRecurrence { freq, interval, by_weekday, by_month_day, by_nth_weekday, until, count, basis });

const FREQS: [&str; 5] = ["day", "weekday", "week", "month", "year"];
const DAY_NAMES: [&str; 7] = ["Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"];
const MONTH_NAMES: [&str; 12] =
    ["January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"];

// ---- days ----

/// `YYYY-MM-DD` -> days since 1970-01-01 (a real calendar day only).
pub fn parse_day(s: &str) -> Option<i64> {
    let s = s.trim();
    let b = s.as_bytes();
    if b.len() != 10 || b[4] != b'-' || b[7] != b'-' {
        return None;
    }
    let (y, m, d) = (s[0..4].parse::<i64>().ok()?, s[5..7].parse::<u32>().ok()?, s[8..10].parse::<u32>().ok()?);
    ((1..=12).contains(&m) && d >= 1 && d <= month_len(y, m)).then(|| days_from_civil(y, m, d))
}

pub fn day_str(d: i64) -> String {
    let (y, m, dd) = civil(d);
    format!("{y:04}-{m:02}-{dd:02}")
}

/// 0 = Sunday .. 6 = Saturday
pub fn weekday(d: i64) -> u32 {
    (d + 4).rem_euclid(7) as u32
}

/// Weeks start on Monday.
fn week_index(d: i64) -> i64 {
    (d + 3).div_euclid(7)
}

pub fn month_len(y: i64, m: u32) -> u32 {
    match m {
        2 if (y % 4 == 0 && y % 100 != 0) || y % 400 == 0 => 29,
        2 => 28,
        4 | 6 | 9 | 11 => 30,
        _ => 31,
    }
}

// ---- stepping ----

pub fn check_rule(rule: &TaskRecurrence) -> Result<(), CoreError> {
    if !FREQS.contains(&rule.freq.as_str()) {
        return Err(CoreError::invalid(&format!("Unknown repeat \"{}\"", rule.freq)));
    }
    if rule.by_weekday.iter().flatten().any(|w| *w > 6) || rule.by_nth_weekday.as_ref().is_some_and(|n| n.weekday > 6 || n.n == 0) {
        return Err(CoreError::invalid("Weekdays run from 0 (Sunday) to 6 (Saturday)"));
    }
    if rule.by_month_day.is_some_and(|d| d == 0 || !(-31..=31).contains(&d)) {
        return Err(CoreError::invalid("A day of the month runs from 1 to 31, or -1 for the last"));
    }
    if rule.until.as_deref().is_some_and(|u| parse_day(u).is_none()) {
        return Err(CoreError::invalid("The end date must be a YYYY-MM-DD day"));
    }
    Ok(())
}

fn day_arg(s: &str) -> Result<i64, CoreError> {
    parse_day(s).ok_or_else(|| CoreError::invalid(&format!("\"{s}\" is not a YYYY-MM-DD day")))
}

/// The rule's day in month (y, m); `anchor` is the day of month a plain monthly rule keeps.
fn day_in_month(rule: &TaskRecurrence, y: i64, m: u32, anchor: u32) -> Option<i64> {
    let len = month_len(y, m);
    let dd = if let Some(nth) = &rule.by_nth_weekday {
        let first = days_from_civil(y, m, 1);
        let first_wd = (nth.weekday as i64 - weekday(first) as i64).rem_euclid(7) + 1;
        let last_wd = len as i64 - (weekday(days_from_civil(y, m, len)) as i64 - nth.weekday as i64).rem_euclid(7);
        let d = if nth.n > 0 { first_wd + 7 * (nth.n as i64 - 1) } else { last_wd - 7 * (-(nth.n as i64) - 1) };
        if d < 1 || d > len as i64 {
            return None;
        }
        d as u32
    } else {
        match rule.by_month_day {
            Some(d) if d > 0 => (d as u32).min(len),
            Some(d) => (len as i32 + 1 + d).max(1) as u32,
            None => anchor.min(len),
        }
    };
    Some(days_from_civil(y, m, dd))
}

/// The first occurrence strictly after day `d` (None past `until`).
pub fn step(rule: &TaskRecurrence, d: i64) -> Option<i64> {
    let iv = rule.interval.unwrap_or(1).max(1) as i64;
    let (y, m, dd) = civil(d);
    let days: Vec<u32> = rule.by_weekday.clone().unwrap_or_default();
    let next = match rule.freq.as_str() {
        "day" => Some(d + iv),
        "weekday" => (d + 1..d + 8).find(|n| (1..=5).contains(&weekday(*n))),
        "week" if days.is_empty() => Some(d + 7 * iv),
        "week" => (d + 1..d + 7 * iv + 8).find(|n| days.contains(&weekday(*n)) && (week_index(*n) - week_index(d)) % iv == 0),
        "month" => (0..240).find_map(|k| {
            let mi = y * 12 + (m as i64 - 1) + k * iv;
            day_in_month(rule, mi.div_euclid(12), (mi.rem_euclid(12) + 1) as u32, dd).filter(|c| *c > d)
        }),
        "year" => (0..40).find_map(|k| {
            let yy = y + k * iv;
            let day = rule.by_month_day.filter(|x| *x > 0).map(|x| x as u32).unwrap_or(dd);
            Some(days_from_civil(yy, m, day.min(month_len(yy, m)))).filter(|c| *c > d)
        }),
        _ => None,
    }?;
    match rule.until.as_deref().and_then(parse_day) {
        Some(until) if next > until => None,
        _ => Some(next),
    }
}

/// Whether day `d` is one of the rule's days (rules anchored on their start match any day).
fn matches(rule: &TaskRecurrence, d: i64) -> bool {
    let (y, m, dd) = civil(d);
    match rule.freq.as_str() {
        "weekday" => (1..=5).contains(&weekday(d)),
        "week" => rule.by_weekday.as_ref().is_none_or(|w| w.is_empty() || w.contains(&weekday(d))),
        "month" => day_in_month(rule, y, m, dd) == Some(d),
        _ => true,
    }
}

/// The first day on or after `from` that the rule falls on.
pub fn first(rule: &TaskRecurrence, from: i64) -> i64 {
    if matches(rule, from) {
        return from;
    }
    let once = TaskRecurrence { interval: None, until: None, ..rule.clone() };
    step(&once, from).unwrap_or(from)
}

fn preview(rule: &TaskRecurrence, start: i64, limit: u32) -> Vec<String> {
    let limit = limit.min(rule.count.unwrap_or(u32::MAX)).min(500) as usize;
    let until = rule.until.as_deref().and_then(parse_day);
    let mut out = Vec::new();
    let mut d = Some(first(rule, start)).filter(|d| until.is_none_or(|u| *d <= u));
    while let Some(day) = d.filter(|_| out.len() < limit) {
        out.push(day_str(day));
        d = step(rule, day);
    }
    out
}

// ---- wording ----

fn ordinal(n: i64) -> String {
    let suffix = match (n % 100, n % 10) {
        (11..=13, _) => "th",
        (_, 1) => "st",
        (_, 2) => "nd",
        (_, 3) => "rd",
        _ => "th",
    };
    format!("{n}{suffix}")
}

fn nth_words(n: i8) -> String {
    match n {
        -1 => "last".into(),
        n if n < 0 => format!("{} to last", ordinal(-n as i64)),
        n => ordinal(n as i64),
    }
}

pub fn describe(rule: &TaskRecurrence, due: Option<&str>) -> Result<String, CoreError> {
    check_rule(rule)?;
    let iv = rule.interval.unwrap_or(1).max(1);
    let due = due.and_then(parse_day);
    let unit = |u: &str| if iv == 1 { format!("Every {u}") } else { format!("Every {iv} {u}s") };
    let mut s = match rule.freq.as_str() {
        "day" => unit("day"),
        "weekday" => "Every weekday".into(),
        "week" => {
            let mut days = rule.by_weekday.clone().filter(|w| !w.is_empty()).or(due.map(|d| vec![weekday(d)])).unwrap_or_default();
            days.sort_by_key(|w| (w + 6) % 7);
            match days.as_slice() {
                [] => unit("week"),
                [one] => format!("{} on {}", unit("week"), DAY_NAMES[*one as usize]),
                many => format!("{} on {}", unit("week"), many.iter().map(|w| &DAY_NAMES[*w as usize][..3]).collect::<Vec<_>>().join(", ")),
            }
        }
        "month" => {
            let on = match (&rule.by_nth_weekday, rule.by_month_day, due) {
                (Some(n), _, _) => format!(" on the {} {}", nth_words(n.n), DAY_NAMES[n.weekday as usize]),
                (_, Some(-1), _) => " on the last day".into(),
                (_, Some(d), _) if d < 0 => format!(" on the {} to last day", ordinal(-d as i64)),
                (_, Some(d), _) => format!(" on the {}", ordinal(d as i64)),
                (_, None, Some(due)) => format!(" on the {}", ordinal(civil(due).2 as i64)),
                _ => String::new(),
            };
            unit("month") + &on
        }
        _ => match due {
            Some(due) => {
                let (_, m, d) = civil(due);
                let d = rule.by_month_day.filter(|x| *x > 0).map(|x| x as u32).unwrap_or(d);
                format!("{} on {d} {}", unit("year"), MONTH_NAMES[m as usize - 1])
            }
            None => unit("year"),
        },
    };
    if let Some(c) = rule.count {
        s += &format!(", {c} time{}", if c == 1 { "" } else { "s" });
    }
    if let Some(u) = &rule.until {
        s += &format!(", until {u}");
    }
    if rule.basis.as_deref() == Some("completion") {
        s += ", after completion";
    }
    Ok(s)
}

// ---- quick add ----

persist_enum!(pub enum QuickAddKind { Date, Time, Priority, Recurrence, Assignee, Tag, Team });

#[derive(Default)]
pub struct QuickAddToken {
    start: u32,
    end: u32,
    kind: QuickAddKind,
}
persist!(QuickAddToken { start, end, kind });

#[derive(Default)]
pub struct QuickAddResult {
    pub title: String,
    pub due_date: Option<String>,
    pub due_time: Option<String>,
    pub priority: Option<u8>,
    pub recurrence: Option<TaskRecurrence>,
    pub assignee: Option<String>,
    pub tags: Vec<String>,
    pub team: Option<String>,
    pub tokens: Vec<QuickAddToken>,
}
persist!(QuickAddResult { title, due_date, due_time, priority, recurrence, assignee, tags, team, tokens });

fn weekday_word(w: &str) -> Option<u32> {
    let short = ["sun", "mon", "tue", "wed", "thu", "fri", "sat"];
    let extra = [("tues", 2), ("thur", 4), ("thurs", 4)];
    let i = DAY_NAMES.iter().position(|d| d.eq_ignore_ascii_case(w)).or_else(|| short.iter().position(|d| *d == w));
    i.map(|i| i as u32).or_else(|| extra.iter().find(|e| e.0 == w).map(|e| e.1))
}

fn month_word(w: &str) -> Option<u32> {
    MONTH_NAMES.iter().position(|m| m.eq_ignore_ascii_case(w) || (w.len() >= 3 && m.to_lowercase().starts_with(w))).map(|i| i as u32 + 1)
}

fn unit_word(w: &str) -> Option<&'static str> {
    let w = w.strip_suffix('s').unwrap_or(w);
    ["day", "week", "month", "year"].into_iter().find(|u| *u == w)
}

/// "3pm", "3:30pm", "15:00", "noon", "midnight" (with "pm" possibly the next word).
fn time_word(w: &str, next: Option<&str>) -> Option<(String, usize)> {
    match w {
        "noon" => return Some(("12:00".into(), 1)),
        "midnight" => return Some(("00:00".into(), 1)),
        _ => {}
    }
    let (body, mut ampm, used) = match (w.strip_suffix("am").or(w.strip_suffix("pm")), next) {
        (Some(b), _) => (b, Some(w.ends_with("pm")), 1),
        (None, Some(n @ ("am" | "pm"))) => (w, Some(n == "pm"), 2),
        _ => (w, None, 1),
    };
    let (h, m) = match body.split_once(':') {
        Some((h, m)) if m.len() == 2 => (h.parse::<u32>().ok()?, m.parse::<u32>().ok()?),
        None if ampm.is_some() => (body.parse::<u32>().ok()?, 0),
        _ => return None,
    };
    if h > 23 || m > 59 || body.starts_with('+') || (ampm.is_some() && !(1..=12).contains(&h)) {
        return None;
    }
    let h = match ampm.take() {
        Some(true) if h < 12 => h + 12,
        Some(false) if h == 12 => 0,
        _ => h,
    };
    Some((format!("{h:02}:{m:02}"), used))
}

fn rule(freq: &str, interval: u32) -> TaskRecurrence {
    TaskRecurrence { freq: freq.into(), interval: Some(interval), ..Default::default() }
}

/// A repeat phrase at the start of `w`: (rule, words used).
fn repeat_words(w: &[String]) -> Option<(TaskRecurrence, usize)> {
    let single = [("daily", "day"), ("weekly", "week"), ("monthly", "month"), ("yearly", "year"), ("annually", "year")];
    if let Some((_, f)) = single.iter().find(|s| s.0 == w[0]) {
        return Some((rule(f, 1), 1));
    }
    if w[0] != "every" || w.len() < 2 {
        return None;
    }
    let next = w.get(2).map(String::as_str);
    match w[1].as_str() {
        "weekday" | "weekdays" => Some((TaskRecurrence { freq: "weekday".into(), ..Default::default() }, 2)),
        "other" => Some((rule(unit_word(next?)?, 2), 3)),
        u if unit_word(u).is_some() => Some((rule(unit_word(u)?, 1), 2)),
        n if n.parse::<u32>().is_ok_and(|n| n > 0) => Some((rule(unit_word(next?)?, n.parse().ok()?), 3)),
        d => {
            let wd = weekday_word(d.strip_suffix('s').filter(|x| weekday_word(x).is_some()).unwrap_or(d))?;
            Some((TaskRecurrence { by_weekday: Some(vec![wd]), ..rule("week", 1) }, 2))
        }
    }
}

/// A date phrase at the start of `w`, relative to `today`: (day, words used).
fn date_words(w: &[String], today: i64) -> Option<(i64, usize)> {
    let next = w.get(1).map(String::as_str);
    let after = |wd: u32| today + 1 + (wd as i64 - weekday(today + 1) as i64).rem_euclid(7);
    match w[0].as_str() {
        "today" | "tod" => Some((today, 1)),
        "tomorrow" | "tmr" | "tmrw" => Some((today + 1, 1)),
        "next" => match next? {
            "week" => Some((after(1), 2)),
            "month" => {
                let (y, m, _) = civil(today);
                Some(if m == 12 { (days_from_civil(y + 1, 1, 1), 2) } else { (days_from_civil(y, m + 1, 1), 2) })
            }
            d => {
                let day = after(weekday_word(d)?);
                Some((if week_index(day) == week_index(today) { day + 7 } else { day }, 2))
            }
        },
        "in" => {
            let n: i64 = next?.parse().ok().filter(|n| *n > 0 && *n < 1000)?;
            let (y, m, d) = civil(today);
            match unit_word(w.get(2)?)? {
                "day" => Some((today + n, 3)),
                "week" => Some((today + 7 * n, 3)),
                "month" => {
                    let mi = y * 12 + m as i64 - 1 + n;
                    let (yy, mm) = (mi.div_euclid(12), (mi.rem_euclid(12) + 1) as u32);
                    Some((days_from_civil(yy, mm, d.min(month_len(yy, mm))), 3))
                }
                _ => Some((days_from_civil(y + n, m, d.min(month_len(y + n, m))), 3)),
            }
        }
        s if parse_day(s).is_some() => Some((parse_day(s)?, 1)),
        s if weekday_word(s).is_some() => Some((after(weekday_word(s)?), 1)),
        s => {
            // "may 3" or "3 may": this year, or next year once the day has passed.
            let (m, d) = match (month_word(s), s.parse::<u32>().ok(), next) {
                (Some(m), _, Some(n)) => (m, n.trim_end_matches(['s', 't', 'n', 'd', 'r', 'h']).parse::<u32>().ok()?),
                (None, Some(d), Some(n)) => (month_word(n)?, d),
                _ => return None,
            };
            let (y, _, _) = civil(today);
            let on = |y: i64| (d >= 1 && d <= month_len(y, m)).then(|| days_from_civil(y, m, d));
            let day = on(y).filter(|x| *x >= today).or_else(|| on(y + 1))?;
            Some((day, 2))
        }
    }
}

/// Reads one field at the start of `w` (lower-cased words; `raw` is the first as typed) into `q`.
fn take(q: &mut QuickAddResult, w: &[String], raw: &str, today: i64) -> Option<(QuickAddKind, usize)> {
    let trim = |t: &str| t.trim_end_matches([',', '.', ';', '!']).to_string();
    if let Some((r, n)) = repeat_words(w).filter(|_| q.recurrence.is_none()) {
        q.recurrence = Some(r);
        return Some((QuickAddKind::Recurrence, n));
    }
    if let Some((d, n)) = date_words(w, today).filter(|_| q.due_date.is_none()) {
        q.due_date = Some(day_str(d));
        return Some((QuickAddKind::Date, n));
    }
    let skip = usize::from(w[0] == "at" && w.len() > 1);
    if let Some((t, n)) = time_word(&w[skip], w.get(skip + 1).map(String::as_str)).filter(|_| q.due_time.is_none()) {
        q.due_time = Some(t);
        return Some((QuickAddKind::Time, n + skip));
    }
    let p = w[0].strip_prefix('p').and_then(|n| n.parse::<u8>().ok()).filter(|n| (1..=4).contains(n) && w[0].len() == 2);
    if let Some(p) = p.filter(|_| q.priority.is_none()) {
        q.priority = Some(p);
        return Some((QuickAddKind::Priority, 1));
    }
    match raw.chars().next()? {
        '#' if raw.len() > 1 => {
            let tag = trim(&raw[1..]);
            if !q.tags.iter().any(|x| x.eq_ignore_ascii_case(&tag)) {
                q.tags.push(tag);
            }
            Some((QuickAddKind::Tag, 1))
        }
        '@' if raw.len() > 1 && q.assignee.is_none() => {
            q.assignee = Some(trim(&raw[1..]));
            Some((QuickAddKind::Assignee, 1))
        }
        '+' if raw[1..].starts_with(char::is_alphabetic) && q.team.is_none() => {
            q.team = Some(trim(&raw[1..]));
            Some((QuickAddKind::Team, 1))
        }
        _ => None,
    }
}

pub fn parse_quick_add(text: &str, today: &str) -> Result<QuickAddResult, CoreError> {
    let today = day_arg(today)?;
    // words with their UTF-16 spans in the text
    let mut words: Vec<(String, u32, u32)> = Vec::new();
    let mut at = 0usize;
    for part in text.split_whitespace() {
        let start = at + text[at..].find(part).unwrap_or(0);
        at = start + part.len();
        words.push((part.to_string(), u16len(&text[..start]), u16len(&text[..at])));
    }
    let lower: Vec<String> = words.iter().map(|w| w.0.to_lowercase().trim_end_matches([',', '.', ';', '!']).to_string()).collect();
    let mut q = QuickAddResult::default();
    let mut title: Vec<&str> = Vec::new();
    let mut i = 0;
    while i < words.len() {
        let w = &lower[i..];
        let raw = words[i].0.as_str();
        let found = take(&mut q, w, raw, today);
        match found {
            Some((kind, n)) => {
                q.tokens.push(QuickAddToken { start: words[i].1, end: words[i + n - 1].2, kind });
                i += n;
            }
            None => {
                title.push(raw);
                i += 1;
            }
        }
    }
    if let (Some(r), None) = (&q.recurrence, &q.due_date) {
        q.due_date = Some(day_str(first(r, today)));
    }
    q.title = title.join(" ");
    Ok(q)
}

// ---- mentions ----

fn squash(s: &str) -> String {
    s.chars().filter(|c| c.is_alphanumeric()).flat_map(char::to_lowercase).collect()
}

/// The one candidate an exact key names, else the one a key starts with.
fn pick<'a>(keys: impl Iterator<Item = (&'a str, Vec<String>)> + Clone, want: &str) -> Option<String> {
    let exact: Vec<&str> = keys.clone().filter(|(_, k)| k.iter().any(|k| k == want)).map(|(id, _)| id).collect();
    let prefix: Vec<&str> = keys.filter(|(_, k)| k.iter().any(|k| k.starts_with(want))).map(|(id, _)| id).collect();
    match (exact.as_slice(), prefix.as_slice()) {
        ([one], _) | ([], [one]) => Some(one.to_string()),
        _ => None,
    }
}

pub fn resolve_member(mention: &str, members: &[WorkspaceMember], me: &str) -> Option<String> {
    let want = squash(mention.trim().trim_start_matches('@'));
    match want.as_str() {
        "" => None,
        "me" | "myself" => Some(me.to_string()).filter(|m| !m.is_empty()),
        "none" | "nobody" | "unassigned" => Some(String::new()),
        _ => pick(
            members.iter().map(|m| {
                let first = m.name.split_whitespace().next().unwrap_or("");
                (m.id.as_str(), vec![squash(&m.name), squash(first), squash(m.email.split('@').next().unwrap_or(""))])
            }),
            &want,
        ),
    }
}

pub fn resolve_team(text: &str, teams: &[TaskTeam]) -> Option<String> {
    let text = text.trim().trim_start_matches('+');
    let name_of = |id: &Option<String>| id.as_ref().and_then(|p| teams.iter().find(|t| &t.id == p)).map(|t| squash(&t.name));
    let keys = teams.iter().map(|t| {
        let mut k = vec![squash(&t.name)];
        k.extend(name_of(&t.parent_id).map(|p| p + &squash(&t.name)));
        (t.id.as_str(), k)
    });
    Some(squash(text)).filter(|w| !w.is_empty()).and_then(|w| pick(keys, &w))
}

// ---- exports ----

export!(fn uniffi_nv_core_fn_func_parse_quick_add(text: RustBuffer, today: RustBuffer) -> RustBuffer {
    Ok(ret(&parse_quick_add(&arg_str(text), &arg_str(today))?))
});

export!(fn uniffi_nv_core_fn_func_describe_recurrence(rule: RustBuffer, due_date: RustBuffer) -> RustBuffer {
    Ok(ret_str(&describe(&arg(rule), arg_opt_str(due_date).as_deref())?))
});

export!(fn uniffi_nv_core_fn_func_step_after(rule: RustBuffer, date: RustBuffer) -> RustBuffer {
    let rule: TaskRecurrence = arg(rule);
    check_rule(&rule)?;
    Ok(ret(&step(&rule, day_arg(&arg_str(date))?).map(day_str)))
});

export!(fn uniffi_nv_core_fn_func_preview_occurrences(rule: RustBuffer, start: RustBuffer, limit: u32) -> RustBuffer {
    let rule: TaskRecurrence = arg(rule);
    check_rule(&rule)?;
    Ok(ret(&preview(&rule, day_arg(&arg_str(start))?, limit)))
});

export!(fn uniffi_nv_core_fn_func_first_occurrence(rule: RustBuffer, from: RustBuffer) -> RustBuffer {
    let rule: TaskRecurrence = arg(rule);
    check_rule(&rule)?;
    Ok(ret_str(&day_str(first(&rule, day_arg(&arg_str(from))?))))
});

export!(fn uniffi_nv_core_fn_func_resolve_member(mention: RustBuffer, members: RustBuffer, me: RustBuffer) -> RustBuffer {
    let members: Vec<WorkspaceMember> = arg(members);
    Ok(ret(&resolve_member(&arg_str(mention), &members, &arg_str(me))))
});

export!(fn uniffi_nv_core_fn_func_resolve_team(text: RustBuffer, teams: RustBuffer) -> RustBuffer {
    let teams: Vec<TaskTeam> = arg(teams);
    Ok(ret(&resolve_team(&arg_str(text), &teams)))
});
